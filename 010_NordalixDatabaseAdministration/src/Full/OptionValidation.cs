namespace Nordalix.Database.Administration.Full
{
    using System.Linq;

    using Nordalix.Database.Administration.Core;

    /// <summary>
    /// Contains validation rules for option.
    /// </summary>
    public class OptionValidation : OptionValidationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionValidation"/> class.
        /// </summary>
        /// <param name="option">The option to validate.</param>
        public OptionValidation(LocaleString option)
        {
            if (option == null)
            {
                throw new ArgumentRequiredException("option");
            }

            // A category marked as system leaves Category and Option unset, so Options returns
            // null and the option is not compared with the others.
            if (!option.Category.IsSystem)
            {
                this.Category = option.Category;
                this.Option = option;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionValidation"/> class.
        /// </summary>
        /// <param name="category">The category of the option to validate.</param>
        public OptionValidation(Category category)
        {
            if (category == null)
            {
                throw new ArgumentRequiredException("category");
            }

            if (!category.IsSystem)
            {
                // Languages is copied only for a non-system category, so a system category leaves
                // it unset.
                this.Languages = category.Database.Languages.ToArray();

                this.Category = category;
            }
        }

        /// <summary>
        /// Gets or sets the category that is being validated.
        /// </summary>
        protected Category Category { get; set; }

        /// <summary>
        /// Gets the options in the category.
        /// </summary>
        protected override ILocaleString[] Options
        {
            get
            {
                // Category is null when the option or category given to the constructor was a
                // system one.
                if (this.Category != null)
                {
                    // Every call builds a new array from the category's current strings.
                    return this.Category.LocaleStrings.ToArray();
                }

                return null;
            }
        }
    }
}
