/*
 * Edits a dictionary of records. A tree lists the record names, and each node's Tag holds that
 * record's mnField. A property grid shows one record's fields, built from the field descriptions
 * in the property's ObjectInfo. Init must run first: it stores the property and key field, builds
 * the grid and fills the tree. Selecting a node loads its stored strings into the grid, and grid
 * edits are written back to the record; editing the key field also renames the record. The toolbar
 * adds and deletes records, and the tree's context menu pastes CSV text from the clipboard as new
 * records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Zingy.helpers;
using brarorio.utils.util;

namespace Zennolia.Controls.Diagram.Property {
	public partial class ucPropertyListEditor : UserControl {

		// объект описания данных
		private mnField _propdata;
		// объект описания свойства
		private ToolElementProperty _prop;

		/// <summary>
		/// Index of the node last shown in the grid; it stays -1 until a record is added or
		/// selected, and the edit handler falls back to it when no node is selected.
		/// </summary>
		int currentindex = -1;
		/// <summary>
		/// Name of the field whose value is also the record's name in the dictionary.
		/// </summary>
		string key = string.Empty;

		public ucPropertyListEditor() {
			InitializeComponent();
		}

		/// <summary>
		/// With no selected node only the grid is redrawn; otherwise the grid values are reloaded
		/// from the node's record.
		/// </summary>
		public void RefreshProperties() {
			SelectItem(tvList.SelectedNode);
			pgPropValue.Refresh();
		}

		public void Init(ToolElementProperty prop, mnField dictionary) {

			// запомним ссылку на свойство
			_prop = prop;

			key = _prop.key;

			// A null dictionary throws, so the message text always ends in "null".
			if (dictionary != null) {
				_propdata = dictionary;
			} else throw new Exception(locales.GetText("Ожидал объект")+" mnField " + (dictionary?.GetType().ToString() ?? "null"));

			// The grid items are built hidden, so nothing shows until a node is selected or added.
			InitPropertyGrid();
			InitList();

		}

		void InitPropertyGrid() {

			// сортировка свойств
			pgPropValue.PropertySort = PropertySort.NoSort;

			// показывать кастомные свойства
			pgPropValue.ShowCustomProperties = true;

			// очистим коллекцию
			pgPropValue.Item.Clear();

			// видимость
			bool isvisible = false;

			// пройдемся по всем свойствам и заполним
			foreach (ToolElementProperty el in _prop.ObjectInfo.ToolElementProperty) {

				// A missing default becomes "", which fails bool parsing below, so such a boolean
				// field is added as a string item.
				string value = el.defaultvalue ?? string.Empty;

				switch (el.type) {

					case propertytype.boolean: {

							bool vb;
							// A default of "true" or "False" gives a bool item; any other text
							// keeps a string item, and SelectItem will then never convert that
							// field to bool.
							if (bool.TryParse(value, out vb)) {
								pgPropValue.Item.Add(el.name,
										 vb,
										 isvisible,
										 locales.GetText("Основные свойства"),
										 "",
										 false);
							} else pgPropValue.Item.Add(el.name,
										value,
										isvisible,
										 locales.GetText("Основные свойства"),
										 "",
										 false);
							break;
						}

					// the flow call's Params fields
					case propertytype.strg:
					case propertytype.expstr:
					case propertytype.edit:
					case propertytype.harditem:
					case propertytype.program: {

							pgPropValue.Item.Add(el.name,
									el.defaultvalue ?? "",
									isvisible,
									locales.GetText("Основные свойства"),
									"",
									false);

							// если программа, то покажем строковый редактор
							if (el.type == propertytype.program) {
								// The item just added is the last, so Count - 1 addresses it.
								pgPropValue.Item[pgPropValue.Item.Count - 1].CustomEditor = new Zennolia.Controls.Diagram.Property.PropertyTextEditor();
							}
							break;
						}
					case propertytype.reference: {
							pgPropValue.Item.Add(el.name,
									el.defaultvalue ?? "",
									isvisible,
									locales.GetText("Основные свойства"),
									"",
									false);
							break;
						}
					case propertytype.list: {
							break;
						}
					case propertytype.group: {
							break;
						}
					case propertytype.enums: {

							ArrayList aSource1 = new ArrayList();
							foreach (string item in el.EnumValue) {
								aSource1.Add(item);
							}

							// Enum items pass a literal false for visibility instead of isvisible,
							// which has the same value.
							pgPropValue.Item.Add(el.name,
								el.defaultvalue ?? "",
								false,
								locales.GetText("Основное свойство"), "", false);
							// The grid offers the EnumValue strings as the choices for this field.
							pgPropValue.Item[pgPropValue.Item.Count - 1].Choices = new PropertyGridEx.CustomChoices(aSource1.ToArray(), false);

						}
					break;
				}
			}
		}

		void InitList() {

			tvList.Nodes.Clear();

			tvList.BeginUpdate();

			// заполним список свойств
			foreach (string val in _propdata.Values.Keys) {
				// The node text is the dictionary key and the Tag is the same record object, so
				// changes made through the Tag reach the dictionary.
				TreeNode tn = tvList.Nodes.Add(val);
				tn.Tag = _propdata.Values[val];
			}

			tvList.EndUpdate();

		}

		string FreeName() {
			// The placeholder name comes from the node count: with three nodes, the new one is
			// "#3", or the next free number when a record already has that name.
			string vname = string.Format("#{0}", tvList.Nodes.Count);
			for (int n = tvList.Nodes.Count + 1; _propdata.Values.ContainsKey(vname); n++) vname = string.Format("#{0}", n);
			return vname;
		}

		/// <summary>
		/// The grid is rebuilt so the new record starts from the defaults rather than the
		/// previously shown record's values.
		/// </summary>
		void AddItem() {
			string vname = FreeName();

			TreeNode tn = tvList.Nodes.Add(vname);

			tvList.SelectedNode = tvList.Nodes[tvList.Nodes.Count-1];

			mnField fd = new mnField();
			tn.Tag = fd;
			_propdata.Values[vname] = fd;

			currentindex = tvList.Nodes.Count - 1;

			InitPropertyGrid();

			foreach (PropertyGridEx.CustomProperty item in pgPropValue.Item) {
				item.Visible = true;
				// A bool default is stored as "True" or "False", which bool.TryParse accepts when
				// the record is shown again.
				fd.Values[item.Name] = new mnField { Value = item.Value.ToString() };
			}

			pgPropValue.Refresh();

		}

		/// <summary>
		/// The record is removed by node text, which relies on the text matching its dictionary
		/// key; the rename step keeps them equal.
		/// </summary>
		void DelItem(TreeNode node) {

			if (node != null) {
				// удалим свойство
				_propdata.Values.Remove(node.Text);

				tvList.Nodes.Remove(node);

				// This is true only when the tree is now empty; otherwise the last remaining node
				// becomes selected and shown.
				if ((tvList.Nodes.Count - 1) == -1) {
					// при удалении последнего элемента
					HidePropertyItem();
				}else SelectItem(tvList.SelectedNode = tvList.Nodes[tvList.Nodes.Count - 1]);

			}
		}

		void HidePropertyItem() {

			foreach (PropertyGridEx.CustomProperty item in pgPropValue.Item) {
				item.Visible = false;
			}
			pgPropValue.Refresh();

		}

		/// <summary>
		/// Each grid item is read by name from the record, so the record needs an entry for every
		/// field; AddItem and paste create one for each.
		/// </summary>
		void SelectItem(TreeNode node) {

			if (node != null) {
				// получим данные из тега
				mnField fd = (mnField)node.Tag;

				currentindex = node.Index;

				foreach (PropertyGridEx.CustomProperty item in pgPropValue.Item) {
					item.Visible = true;
					// A bool item converts the stored text: "True" gives true, while text such as
					// "yes" puts the string itself into the item.
					item.Value = item.Value is bool && bool.TryParse(fd.Values[item.Name].Value, out bool vb) ? (object)vb : fd.Values[item.Name].Value;
				}
				pgPropValue.Refresh();
			}
		}

		private void toolStripButton1_Click(object sender, EventArgs e) {
			AddItem();
		}

		private void toolStripButton2_Click(object sender, EventArgs e) {
			DelItem(tvList.SelectedNode);
		}

		private void pgPropValue_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {

			TreeNode tn = tvList.SelectedNode;
			// Falls back to the last shown node when the tree has no selection.
			if (tn == null) tn = tvList.Nodes[currentindex];

			if (tn != null) {
				// получим данные из тега
				mnField fd = (mnField)tn.Tag;

				// обновим данные
				fd.Values[e.ChangedItem.Label].Value = e.ChangedItem.Value.ToString();

				// The record is renamed only when the key field changed and no record has that
				// name yet. With "#0" and "#1", setting the key of "#0" to "Alpha" gives records
				// "Alpha" and "#1". On a clash only the field value changes.
				if (e.ChangedItem.Label.Equals(key) && _propdata.Values.Keys.ToList<string>().IndexOf(e.ChangedItem.Value.ToString()) == -1) {
					mnField newmf = new mnField();

					foreach (string val in _propdata.Values.Keys) {
						if (val.Equals(tn.Text)) {
							newmf.Values[e.ChangedItem.Value.ToString()] = _propdata.Values[val];
							tn.Text = string.Format("{0}", e.ChangedItem.Value);
						} else newmf.Values[val] = _propdata.Values[val];
					}
					// The dictionary is cleared and refilled from newmf, whose entries were built
					// in enumeration order with the renamed record in its old place.
					_propdata.Values.Clear();
					foreach (string val in newmf.Values.Keys) {
						_propdata.Values[val] = newmf.Values[val];
					}
				}
			} else MessageBox.Show(locales.GetText("Не выбран ни один элемент"));
		}

		private void tvList_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
			SelectItem(e.Node);
		}

		private void tvList_KeyUp(object sender, KeyEventArgs e) {
			// A record chosen with the keyboard is shown as a clicked one is.
			SelectItem(tvList.SelectedNode);
		}

		private void contextMenutvList_Opening(object sender, CancelEventArgs e) {
			// Paste is offered only when the clipboard holds text.
			tsmPaste.Enabled = Clipboard.ContainsText();
		}

		private void tsmPaste_Click(object sender, EventArgs e) {

			tvList.BeginUpdate();

			// The list takes every described field, including list and group fields, which the
			// grid leaves out.
			List<string> fields = new List<string>();
			string key = _prop.key;
			foreach (ToolElementProperty el in _prop.ObjectInfo.ToolElementProperty) {
				fields.Add(el.name);
			}

			try {
				using (StringReader sr = new StringReader(Clipboard.GetText())) {
					// The first CSV row is the header and the rest are records, with comma
					// separators and double-quote quoting.
					Tuple<IList<string>, IEnumerable<IList<string>>> ParseResult = CsvParser.ParseHeadAndTail(sr, ',', '"');
					IList<string> header = ParseResult.Item1;
					IEnumerable<IList<string>> lines = ParseResult.Item2;

					int currentKey = -1;
					// Without a key column, or where a record already has the key, records are
					// named "#N" from the node count.
					if (!String.IsNullOrEmpty(key) && header.Contains(key)) { // Зададим ключ для будущего data, иначе будем генерить
						currentKey = header.IndexOf(key);
					}

					foreach (IList<string> line in lines) {
						string tn = "";
						if (currentKey != -1) { // Если всетаки ключ имеется, утсановим tn
							// An empty key cell leaves tn empty, so that record gets a "#N" name.
							tn = line[currentKey];
						}
						AddItemClipboard(header, line, fields, tn);
					}
				}
				pgPropValue.Refresh();
			} catch {
				MessageBox.Show(locales.GetText("Недопустимый формат данных."));
			}

			tvList.EndUpdate();
		}

		/// <summary>
		/// Unlike AddItem, this neither selects the node nor rebuilds the grid. Given two rows both
		/// keyed "A", the first is named "A" and the second "#N".
		/// </summary>
		private void AddItemClipboard(IList<string> header, IList<string> line, IList<string> fields, string key = "") {
			string vname = FreeName();
			if (!String.IsNullOrEmpty(key) && !_propdata.Values.ContainsKey(key)) {
				vname = key;
			}
			TreeNode tn = tvList.Nodes.Add(vname);

			mnField fd = new mnField();
			tn.Tag = fd;
			_propdata.Values[vname] = fd;

			foreach (string field in fields) {
				fd.Values[field] = new mnField { 
					Value = header.Contains(field) ? line[header.IndexOf(field)] : ""
				};
			}
		}
	}
}
