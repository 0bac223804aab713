/*
 * Shows the properties of one flow node in an extended property grid and writes edits back to the
 * node. Init takes the node's property dictionary and its tool element definitions. If the element
 * has no definitions, it first creates a string definition for each stored key. It then adds one
 * grid item per definition, picking the value type and editor by property type. Values missing
 * from the dictionary are filled from the definition's default and stored, so the dictionary holds
 * an entry for every definition afterwards. When the user edits an item, the change handler copies
 * the new value into the dictionary entry and raises OnPropertyValueChanged with the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using PropertyGridEx;
using Zennolia.helpers;
using Zingy.helpers;
using static Zennolia.helpers.splForm;

namespace Zennolia.Controls.Diagram.Property
{
    public partial class ucPropertyPanel : UserControl
    {
        /// <summary>
        /// Property values of the node being edited, keyed by property name; Init fills it and the
        /// change handler writes into it.
        /// </summary>
        Dictionary<string, mnField> _propdata;
        /// <summary>
        /// Node passed to Init, handed back to OnPropertyValueChanged listeners on every edit.
        /// </summary>
        flowWrapperNode flNode;

        public ucPropertyPanel()
        {
            InitializeComponent();
        }

        public void Init(flowWrapperNode flw)
        {
            flNode = flw;
            _propdata = flw.Properties;
            ToolElement te = flw.toolelement;
            string val = string.Empty;
            string cat = string.Empty;
            // Clears the grid and extra tabs before the null check, so a node without a tool
            // element leaves the panel empty.
            this.ClearPages();
            if (te != null)
            {
                // добавление свойств из редактируемого объекта
                pgMain.Item.Clear();
                pgMain.PropertySort = PropertySort.Categorized;
                this.pgMain.ShowCustomProperties = true;

                var readonly_property = false;

                // базовые свойства, которые есть в любом объекте
                if (te.ToolElementProperty == null)
                {
                    // Without definitions, every stored key becomes a plain string property;
                    // assigning the list back to the element lets later calls reuse it instead of
                    // rebuilding it.
                    var propertyList = new List<ToolElementProperty>();
                    foreach (string key in _propdata.Keys)
                    {
                        ToolElementProperty property = new ToolElementProperty()
                        {
                            name = key,
                            type = propertytype.ppt_String,
                            description = locales.GetText("Базовое свойство"),
                        };
                        propertyList.Add(property);
                    }
                    te.ToolElementProperty = propertyList;
                }

                if (te.ToolElementProperty != null)
                {
                    int index = -1;
                    foreach (ToolElementProperty tep in te.ToolElementProperty)
                    {
                        val = string.Empty;
                        index = -1;
                        readonly_property = tep.@readonly;

                        cat = string.IsNullOrEmpty(tep.category)
                            ? locales.GetText("Основные свойства")
                            : locales.GetText(tep.category);
                        // Looks the name up among the dictionary keys; index is -1 when it is
                        // absent. Example: a definition "Timeout" with default "30" and no stored
                        // entry gives val "30", and the next step stores a new mnField with Value
                        // "30" and the definition's type.
                        index = (new List<string>(_propdata.Keys)).IndexOf(tep.name);
                        val = index>=0 ? _propdata[tep.name].Value : tep.defaultvalue;

                        if (index<0) _propdata[tep.name] = new mnField() { Value = val, name=tep.name, fieldType=tep.type };

                        switch (tep.type)
                        {
                            case propertytype.ppt_Boolean:
                                // Text that parses, such as "True" or "false", is added as a bool;
                                // anything else, e.g. "yes", stays a string item.
                                if (Boolean.TryParse(val, out var value))
                                {
                                    pgMain.Item.Add(tep.name, value, readonly_property, cat, tep.description, true);
                                }
                                else
                                    pgMain.Item.Add(tep.name, val, readonly_property, cat, tep.description, true);
                                break;
                            // the flow call's fields (InitSubRoutine)
                            case propertytype.strg:
                            case propertytype.expstr:
                            case propertytype.ppt_Integer:
                            case propertytype.ppt_Decimal:
                            case propertytype.ppt_String:
                                // Null values show as empty text; of the types in this group only
                                // ppt_String gets the text editor, the others get no custom editor
                                // here.
                                pgMain.Item.Add(tep.name, val ?? "", readonly_property, cat, tep.description, true);
                                if (tep.type== propertytype.ppt_String)
                                {
                                    // The item just added is the last in the collection, so Count
                                    // - 1 addresses it.
                                    pgMain.Item[pgMain.Item.Count - 1].CustomEditor = new PropertyTextEditor();
                                }
                                break;
                            case propertytype.ppt_Text:
                                pgMain.Item.Add(tep.name, val ?? "", readonly_property, cat, tep.description, true);
                                pgMain.Item[pgMain.Item.Count - 1].CustomEditor = new PropertyTextEditor();
                                break;
                            case propertytype.ppt_Enum:
                                ArrayList choices = new ArrayList();
                                foreach (string item in tep.EnumValue)
                                {
                                    choices.Add(item);
                                }
                                // Enum items are added as editable whatever the definition's
                                // readonly flag says; the choices keep the order of EnumValue.
                                pgMain.Item.Add(tep.name, val ?? "", false, cat, tep.description, true);
                                pgMain.Item[pgMain.Item.Count - 1].Choices = new CustomChoices(choices.ToArray(), true);
                                break;
                            case propertytype.collection: // the flow call's Params
                            case propertytype.ppt_Dictionary:
                                index = (new List<string>(_propdata.Keys)).IndexOf(tep.name);
                                if (index == -1)
                                {
                                    _propdata[tep.name] = new mnField() { Value = val, name = tep.name, fieldType = tep.type };
                                }
                                // The grid value pairs the definition with the stored field, so
                                // mnFieldListEditor receives both.
                                var wrapper = new Pair<ToolElementProperty, mnField>(tep, _propdata[tep.name]);
                                pgMain.Item.Add(tep.name, wrapper, false, cat, tep.description, true);
                                pgMain.Item[pgMain.Item.Count - 1].CustomEditor = new mnFieldListEditor();
                                break;
                        }
                    }
                }                 
                pgMain.Refresh();
            }            
        }

        public PropertyValueChanged OnPropertyValueChanged;
        /// <summary>
        /// Uses the changed item's label as the dictionary key, expecting it to equal a name added
        /// in Init. The value is stored as text, so a bool edited to true is saved as "True".
        /// Listeners are notified only after the dictionary is updated.
        /// </summary>
        private void pgMain_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            var v = _propdata[e.ChangedItem.Label];
            if (v!=null) v.Value = e.ChangedItem.Value.ToString();
            this.OnPropertyValueChanged?.Invoke(flNode, e);  
        }

        /// <summary>
        /// Builds a tab titled with the property name that hosts a ucPropertyListEditor filling the
        /// tab, then initialises the editor with the definition and field and refreshes it.
        /// </summary>
        private void AddPage(ToolElementProperty prop, mnField dict)
        {
            // Create a new TabPage.  
            TabPage myTabPage = new TabPage()            {            Name=prop.name,            Text=prop.name            };
            ucPropertyListEditor ed = new ucPropertyListEditor();
            myTabPage.Controls.Add(ed);
            ed.Dock = System.Windows.Forms.DockStyle.Fill;

            // Add the tab to the TabControl.  
            tbcPropertyPanel.TabPages.Add(myTabPage);

            ed.Init(prop, dict);
            ed.RefreshProperties();
        }

        /// <summary>
        /// Empties the grid and removes tabs from the last one down to the second; the first tab is
        /// never examined, and any tab equal to tpMain is kept. Walking backwards keeps the indexes
        /// still to be visited valid while tabs are removed.
        /// </summary>
        private void ClearPages()
        {
            pgMain.Item.Clear();
            int i = tbcPropertyPanel.TabPages.Count;
            while (i>1)
            {
                TabPage tb = tbcPropertyPanel.TabPages[i-1];
                if (!tb.Equals(tpMain))
                {
                    tbcPropertyPanel.TabPages.Remove(tb);
                }
                i--;
            }
        }
    }
}
