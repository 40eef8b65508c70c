/*
 * The constructor wraps each collection item in a ListItem, whose ToString gives the list its
 * text, and selects the first one. Selecting one item puts it straight into the property grid with
 * its description below. Several items go to the editor object's CreateMultiEditingObject, and no
 * selection clears the grid. After any grid edit every list entry is set again so the shown names
 * follow the edits. Items are edited in place, and Close is both accept and cancel button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeltaNex.Dialogs.Common;
using WeltaNex.EditableControls;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// Collection editor: the items of an editable collection in a list, the selected item (or,
	/// where the editor object allows, all the selected items together) in a property grid.
	/// </summary>
	internal class EditableCollectionEditorDlg : LimeForm
	{
		private readonly string m_sCaptionKey;
		private readonly EditableCollectionEditorObject m_pEditorObject;
		private ListBox lstItems;
		private PropertyGrid ctlProperties;
		private Label lblDescription;
		private Button btnClose;

		public EditableCollectionEditorDlg(string sCaptionKey, EditableCollectionEditorObject pEditorObject)
		{
			m_sCaptionKey = sCaptionKey;
			m_pEditorObject = pEditorObject;
			InitializeComponent();
			// The base editor object returns false, so only subclasses allow picking several
			// items.
			lstItems.SelectionMode = pEditorObject.SupportsMultiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
			for (int i = 0; i < pEditorObject.Collection.Count; i++)
				lstItems.Items.Add(new ListItem(pEditorObject.Collection[i]));
			if (lstItems.Items.Count > 0)
				lstItems.SelectedIndex = 0;
		}

		protected override void Localize()
		{
			base.Localize();
			// The key is looked up at localization time rather than used as the caption.
			Text = GetString(m_sCaptionKey);
		}

		private void OnSelectedItemsChanged(object sender, EventArgs e)
		{
			var pSelected = new List<LocalizedObject>();
			foreach (ListItem pItem in lstItems.SelectedItems)
				pSelected.Add(pItem.Object);
			if (pSelected.Count == 1)
			{
				ctlProperties.SelectedObject = pSelected[0];
				lblDescription.Text = (pSelected[0] as IEditableCollectionItem)?.ItemDescription ?? "";
			}
			else if (pSelected.Count > 1)
			{
				// This may be null when the items can't be edited together; the grid then shows
				// nothing.
				ctlProperties.SelectedObject = m_pEditorObject.CreateMultiEditingObject(pSelected.ToArray());
				lblDescription.Text = "";
			}
			else
			{
				ctlProperties.SelectedObject = null;
				lblDescription.Text = "";
			}
		}

		private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Names shown in the list may have changed.
			for (int i = 0; i < lstItems.Items.Count; i++)
				lstItems.Items[i] = lstItems.Items[i];
		}

		private void InitializeComponent()
		{
			lstItems = new ListBox();
			ctlProperties = new PropertyGrid();
			lblDescription = new Label();
			btnClose = new Button();
			SuspendLayout();
			lstItems.Name = "lstItems";
			lstItems.Location = new Point(8, 8);
			lstItems.Size = new Size(200, 300);
			lstItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lstItems.SelectedIndexChanged += OnSelectedItemsChanged;
			ctlProperties.Name = "ctlProperties";
			ctlProperties.Location = new Point(216, 8);
			ctlProperties.Size = new Size(330, 270);
			ctlProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ctlProperties.PropertyValueChanged += OnPropertyValueChanged;
			lblDescription.Name = "lblDescription";
			lblDescription.Location = new Point(216, 284);
			lblDescription.Size = new Size(330, 24);
			lblDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnClose.Name = "btnClose";
			btnClose.Text = "Close";
			btnClose.DialogResult = DialogResult.OK;
			btnClose.Location = new Point(471, 314);
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = btnClose;
			CancelButton = btnClose;
			ClientSize = new Size(554, 345);
			Controls.Add(lstItems);
			Controls.Add(ctlProperties);
			Controls.Add(lblDescription);
			Controls.Add(btnClose);
			Name = "EditableCollectionEditorDlg";
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		private class ListItem
		{
			public ListItem(LocalizedObject pObject)
			{
				Object = pObject;
			}

			public LocalizedObject Object { get; private set; }

			public override string ToString()
			{
				// Items that are not IEditableCollectionItem fall back to their own ToString.
				return (Object as IEditableCollectionItem)?.ItemDisplayName ?? Object.ToString();
			}
		}
	}
}
