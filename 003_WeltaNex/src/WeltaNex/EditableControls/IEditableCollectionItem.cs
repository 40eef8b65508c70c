/*
 * Read-only display name and description for an item in an editable collection.
 */
namespace WeltaNex.EditableControls
{
	internal interface IEditableCollectionItem
	{
		string ItemDisplayName { get; }
		string ItemDescription { get; }
	}
}
