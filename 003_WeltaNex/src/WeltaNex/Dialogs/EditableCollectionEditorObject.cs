using WeltaNex.EditableControls;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// What the collection editor edits: the owner of the collection (the edited pivot grid or
	/// chart) and its items. Subclasses allow several items to be edited at once.
	/// </summary>
	internal class EditableCollectionEditorObject
	{
		public EditableCollectionEditorObject(LocalizedObject pOwner, EditableCollection pCollection)
		{
			Owner = pOwner;
			Collection = pCollection;
		}

		public LocalizedObject Owner { get; private set; }

		public EditableCollection Collection { get; private set; }

		public virtual bool SupportsMultiSelect
		{
			get { return false; }
		}

		/// <summary>
		/// One object whose edits reach all the selected items; null when they can't be edited
		/// together.
		/// </summary>
		public virtual LocalizedObject CreateMultiEditingObject(LocalizedObject[] pSourceObjects)
		{
			return null;
		}
	}
}
