/*
 * A user control that pairs a drop-down list of objects with a property grid. Picking an entry in
 * the drop-down shows it in the grid, and callers can add, remove, clear and select entries
 * through the public methods. When a LocalizedObject is added, its own PropertyValueChanged is
 * subscribed, and its changes are forwarded only while it is the object shown in the grid. Edits
 * made directly in the grid are forwarded with an Unspecified requirement. Clear disposes the
 * LocalizedObject entries it holds, while Remove only takes an entry out of the list.
 */
namespace WeltaNex.Controls
{
    internal class ControlPropertyEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Public delegate field rather than an event, raised with this control as sender for both
        /// object-reported and grid-reported changes.
        /// </summary>
        public WeltaNex.EditableControls.LocalizedObjectPropertyChangedEventHandler PropertyValueChanged;
        /// <summary>
        /// Raised on every drop-down selection change, with null when the selected entry is not a
        /// LocalizedObject or nothing is selected.
        /// </summary>
        public SelectedControlChangedEventHandler SelectedControlChanged;

        System.ComponentModel.IContainer components;
        System.Windows.Forms.ComboBox ctlEditableObjects;
        System.Windows.Forms.PropertyGrid ctlPropertyGrid;

        public ControlPropertyEditor()
        {
            InitializeComponent();
        }

        public bool HelpVisible
        {
            get { return ctlPropertyGrid.HelpVisible; }
            set { ctlPropertyGrid.HelpVisible = value; }
        }

        /// <summary>
        /// Hiding works by taking the drop-down out of Controls rather than setting Visible. It
        /// keeps its items and selection, so Add and SetSelectedControl still work while it is
        /// hidden, and the Fill-docked grid takes the freed space.
        /// </summary>
        public bool ItemsVisible
        {
            get { return Controls.Contains(ctlEditableObjects); }
            set
            {
                if (value == true)
                {
                    if (Controls.Contains(ctlEditableObjects) == false)
                    {
                        Controls.Add(ctlEditableObjects);
                    }
                }
                else
                {
                    if (Controls.Contains(ctlEditableObjects) == true)
                    {
                        Controls.Remove(ctlEditableObjects);
                    }
                }
            }
        }

        public int ItemCount
        {
            get { return ctlEditableObjects.Items.Count; }
        }

        public object SelectedItem
        {
            get { return ctlEditableObjects.SelectedItem; }
        }

        /// <summary>
        /// The Contains check keeps an object from being listed twice, and it also keeps the change
        /// handler from being subscribed more than once.
        /// </summary>
        public void Add(WeltaNex.EditableControls.LocalizedObject pObject)
        {
            if (ctlEditableObjects.Items.Contains(pObject) == false)
            {
                ctlEditableObjects.Items.Add(pObject);
                pObject.PropertyValueChanged += new WeltaNex.EditableControls.LocalizedObjectPropertyChangedEventHandler(OnPropertyValueChanged);
            }
        }

        /// <summary>
        /// Callers whose argument has the static type object land here. LocalizedObject values are
        /// routed to the typed overload so that their change event gets wired.
        /// </summary>
        public void Add(object pObject)
        {
            if (ctlEditableObjects.Items.Contains(pObject) == false)
            {
                if (pObject is WeltaNex.EditableControls.LocalizedObject)
                {
                    Add(pObject as WeltaNex.EditableControls.LocalizedObject);
                }
                else
                {
                    ctlEditableObjects.Items.Add(pObject);
                }
            }
        }

        /// <summary>
        /// Each element follows the same duplicate rule as Add, so repeated objects in the array
        /// are listed once.
        /// </summary>
        public void AddRange(object[] pObjects)
        {
            foreach (object o in pObjects)
            {
                if (o is WeltaNex.EditableControls.LocalizedObject)
                {
                    Add(o as WeltaNex.EditableControls.LocalizedObject);
                }
                else
                {
                    Add(o);
                }
            }
        }

        /// <summary>
        /// Every LocalizedObject entry is disposed before the list is emptied, so callers must not
        /// use those objects after Clear.
        /// </summary>
        public virtual void Clear()
        {
            if (ctlEditableObjects != null)
            {
                foreach (object o in ctlEditableObjects.Items)
                {
                    WeltaNex.EditableControls.LocalizedObject pObject = o as WeltaNex.EditableControls.LocalizedObject;

                    if (pObject != null)
                    {
                        pObject.Dispose();
                    }
                }

                ctlEditableObjects.Items.Clear();
                ctlEditableObjects.SelectedIndex = -1;
            }

            // Emptying the grid keeps it from showing an object that was just disposed.
            if (ctlPropertyGrid.SelectedObject != null)
            {
                ctlPropertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// Only the grid is emptied; the drop-down selection stays as it is until the next
        /// selection change or SetSelectedControl.
        /// </summary>
        public void ClearSelectedControl()
        {
            if (ctlPropertyGrid.SelectedObject != null)
            {
                ctlPropertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// Linear scan that returns the first LocalizedObject whose OwnerObject equals pOwner under
        /// ==, or null when the list has no match.
        /// </summary>
        public WeltaNex.EditableControls.LocalizedObject GetControlFromOwner(object pOwner)
        {
            WeltaNex.EditableControls.LocalizedObject pObject = null;

            if (ctlEditableObjects != null)
            {
                foreach (object o in ctlEditableObjects.Items)
                {
                    if (o is WeltaNex.EditableControls.LocalizedObject && (o as WeltaNex.EditableControls.LocalizedObject).OwnerObject == pOwner)
                    {
                        pObject = o as WeltaNex.EditableControls.LocalizedObject;
                        break;
                    }
                }
            }

            return pObject;
        }

        /// <summary>
        /// Returns null instead of throwing for an out-of-range index or for an entry that is not a
        /// LocalizedObject.
        /// </summary>
        public WeltaNex.EditableControls.LocalizedObject GetItemAt(int nIndex)
        {
            if (nIndex >= 0 && nIndex < ctlEditableObjects.Items.Count && ctlEditableObjects.Items[nIndex] is WeltaNex.EditableControls.LocalizedObject)
            {
                return ctlEditableObjects.Items[nIndex] as WeltaNex.EditableControls.LocalizedObject;
            }

            return null;
        }

        private void OnPropertyValueChanged(object sender, WeltaNex.EditableControls.LocalizedPropertyChangedEventArgs e)
        {
            // Changes from objects that are listed but not shown in the grid are dropped here.
            if (sender == ctlPropertyGrid.SelectedObject && PropertyValueChanged != null)
            {
                PropertyValueChanged.Invoke(this, e);
            }
        }

        /// <summary>
        /// The grid's own event carries no requirement information, so the forwarded arguments use
        /// Unspecified.
        /// </summary>
        private void OnPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            if (PropertyValueChanged != null)
            {
                PropertyValueChanged.Invoke(this, new WeltaNex.EditableControls.LocalizedPropertyChangedEventArgs(WeltaNex.EditableControls.PropertyChangeRequiresEnum.Unspecified));
            }
        }

        private void OnSelectedControlChanged(object sender, System.EventArgs e)
        {
            // Skipping the assignment when the object is already shown avoids reloading the grid
            // for the same object.
            if (ctlPropertyGrid.SelectedObject != ctlEditableObjects.SelectedItem)
            {
                ctlPropertyGrid.SelectedObject = ctlEditableObjects.SelectedItem;
            }

            if (SelectedControlChanged != null)
            {
                SelectedControlChanged.Invoke(this, ctlEditableObjects.SelectedItem as WeltaNex.EditableControls.LocalizedObject);
            }
        }

        /// <summary>
        /// This method does not override Control.Refresh, so a call through a Control reference
        /// runs the base method. It reloads the grid only when the grid shows an object.
        /// </summary>
        public void Refresh()
        {
            if (ctlPropertyGrid.SelectedObject != null)
            {
                ctlPropertyGrid.Refresh();
            }
        }

        public void Remove(object pControl)
        {
            // When the selected entry is removed, the selection first moves to the next entry, or
            // else to the previous one. Example: with three entries and index 2 selected, 2 < 2
            // fails and 2 > 0 holds, so index 1 becomes selected. With a single entry the grid is
            // emptied instead. The removed object is neither disposed nor unsubscribed.
            if (ctlEditableObjects.SelectedItem == pControl)
            {
                if (ctlEditableObjects.SelectedIndex < ctlEditableObjects.Items.Count - 1)
                {
                    ctlEditableObjects.SelectedIndex += 1;
                }
                else if (ctlEditableObjects.SelectedIndex > 0)
                {
                    ctlEditableObjects.SelectedIndex -= 1;
                }
                else
                {
                    ctlPropertyGrid.SelectedObject = null;
                }
            }

            ctlEditableObjects.Items.Remove(pControl);
        }

        /// <summary>
        /// A missing object is added first and then selected in the drop-down, which also updates
        /// the grid through OnSelectedControlChanged.
        /// </summary>
        public void SetSelectedControl(WeltaNex.EditableControls.LocalizedObject pControl)
        {
            if (pControl != null)
            {
                if (ctlEditableObjects.Items.Contains(pControl) == false)
                {
                    Add(pControl);
                }

                if (ctlEditableObjects.SelectedItem != pControl)
                {
                    ctlEditableObjects.SelectedItem = pControl;
                }
            }

            // Also covers null: the grid is emptied while the drop-down keeps its current
            // selection.
            if (ctlPropertyGrid.SelectedObject != pControl)
            {
                ctlPropertyGrid.SelectedObject = pControl;
            }
        }

        /// <summary>
        /// Anything that is not a LocalizedObject is treated as an owner and looked up. When no
        /// entry has that owner, the lookup returns null and the grid is emptied.
        /// </summary>
        public void SetSelectedControl(object pControl)
        {
            if (pControl is WeltaNex.EditableControls.LocalizedObject)
            {
                SetSelectedControl(pControl as WeltaNex.EditableControls.LocalizedObject);
            }
            else
            {
                SetSelectedControl(GetControlFromOwner(pControl));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WinForms docks the last-added control first, so adding the grid before the drop-down
        /// lets the drop-down take the top strip and the grid fill the rest. The DropDownList style
        /// limits the user to existing entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctlEditableObjects = new System.Windows.Forms.ComboBox();
            this.ctlPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // ctlEditableObjects
            // 
            this.ctlEditableObjects.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlEditableObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlEditableObjects.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlEditableObjects.FormattingEnabled = true;
            this.ctlEditableObjects.Location = new System.Drawing.Point(0, 0);
            this.ctlEditableObjects.Name = "ctlEditableObjects";
            this.ctlEditableObjects.Size = new System.Drawing.Size(223, 21);
            this.ctlEditableObjects.TabIndex = 0;
            this.ctlEditableObjects.SelectedIndexChanged += new System.EventHandler(this.OnSelectedControlChanged);
            // 
            // ctlPropertyGrid
            // 
            this.ctlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPropertyGrid.Location = new System.Drawing.Point(0, 21);
            this.ctlPropertyGrid.Name = "ctlPropertyGrid";
            this.ctlPropertyGrid.Size = new System.Drawing.Size(223, 270);
            this.ctlPropertyGrid.TabIndex = 1;
            this.ctlPropertyGrid.ToolbarVisible = false;
            this.ctlPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
            // 
            // ControlPropertyEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctlPropertyGrid);
            this.Controls.Add(this.ctlEditableObjects);
            this.Name = "ControlPropertyEditor";
            this.Size = new System.Drawing.Size(223, 291);
            this.ResumeLayout(false);
        }
    }
}
