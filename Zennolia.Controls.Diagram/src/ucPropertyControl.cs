/*
 * Edits a named table of settings rows in a grid and saves it as indented JSON; each row holds a
 * name, a type and a value string. mnSettingValues holds the uid, the names and the DataTable, and
 * the grid binds straight to that table, so edits land in it. LoadFromFile replaces the whole
 * object, so uid, SysName and Alias set before loading are lost.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zingy.helpers;
using Newtonsoft.Json;

namespace Zennolia.Controls.Diagram
{
  public class mnSettingValues
  {
    public string uid { get; set; }

    public string sysName { get; set; }
    public string Alias { get; set; }
    public DataTable table { get; set; }
  }

  public partial class ucPropertyControl : UserControl, IDiagrammBase
  {
    public ucPropertyControl()
    {
      InitializeComponent();

      // These column names match the grid columns' DataPropertyName values, which is how the
      // binding places each field in its column.
      _internaldata.table.Columns.Add("name", System.Type.GetType("System.String"));
      _internaldata.table.Columns.Add("type", System.Type.GetType("System.String"));
      _internaldata.table.Columns.Add("value", System.Type.GetType("System.String"));

      dataGridView1.DataSource = _internaldata.table;
    }

    mnSettingValues _internaldata = new mnSettingValues() { table = new DataTable() };
    public string path { get; set; }
    public string uid { get => _internaldata.uid; set => _internaldata.uid = value; }
    public string SysName
    {
      get => _internaldata.sysName;
      set
      {
        _internaldata.sysName = value;
        _internaldata.table.TableName = value;
      }
    }

    public string Alias {  get => _internaldata.Alias; set => _internaldata.Alias = value; }

    public Zingy.helpers.flowWrapper FlowWrapper => null;
    public Zingy.app.mnFileStruct fileStruct { get; set; }

    public void ConfigureStyle()
    {
    }

    public void InitToolPanel(object list)
    {
    }

    public void LoadFromFile(string path)
    {
      this.path = path;

      _internaldata = JsonConvert.DeserializeObject<mnSettingValues>(File.ReadAllText(path));

      // A table read back with no columns, as when its stored row array is empty, gets the same
      // three string columns the constructor adds.
      if (_internaldata.table.Columns.Count <= 0)
      {
        _internaldata.table.Columns.Add("name", System.Type.GetType("System.String"));
        _internaldata.table.Columns.Add("type", System.Type.GetType("System.String"));
        _internaldata.table.Columns.Add("value", System.Type.GetType("System.String"));
      }

      dataGridView1.DataSource = _internaldata.table;
    }

    public void SaveToFile(string path)
    {
      string dirDest = Path.GetDirectoryName(path);
      // Creates the parent folder when the path names one; File.CreateText then overwrites any
      // existing file. The path property is not updated here.
      if (!string.IsNullOrEmpty(dirDest) && !Directory.Exists(dirDest)) Directory.CreateDirectory(dirDest);

      using (StreamWriter strmWriter = File.CreateText(path))
      {

        string json = JsonConvert.SerializeObject(_internaldata, Formatting.Indented);
        strmWriter.Write(json);
        strmWriter.Flush();
      }
    }
  }
}
