using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Weiz.EventBus.Core;
using Zennolia.Controls.Diagram;
using Zennolia.forms.editor;
using Zingy.app;
using Zingy.helpers;
using brarorio.app.compile;
using RenviVik.Plugins.Install;

namespace DiagramHost
{
    /// <summary>
    /// The host of the diagram controls: the project tree, one open editor, Save, Debug and
    /// Install plug-in. Runs in the folder that holds tool/ and images/.
    /// </summary>
    public class MainForm : Form
    {
        readonly ucProject tree = new ucProject { Dock = DockStyle.Left, Width = 260 };
        readonly Panel editor = new Panel { Dock = DockStyle.Fill };
        readonly string root;
        IDiagrammBase open;

        // arg: the project folder or its .mnapp file.
        public MainForm(string arg)
        {
            string file = Directory.Exists(arg) ? Directory.GetFiles(arg, "*.mnapp").First() : arg;
            root = Path.GetDirectoryName(Path.GetFullPath(file));
            var project = JsonConvert.DeserializeObject<mnProject>(File.ReadAllText(file));
            Text = "DiagramHost - " + project.name;
            Width = 1200; Height = 800;

            var top = new TreeNode(project.name) { Tag = project };
            foreach (var f in project.ProjectMap.Values) top.Nodes.Add(NodeOf(f));
            tree.tvProject.Nodes.Add(top);
            top.ExpandAll();
            tree.onMgNodeChoice = Open;
            tree.onItemClick = (s, e, n) => { if ("open".Equals(((ToolStripItem)s).Tag)) Open(n); };
            EventBus.Instance.Subscribe<OpenFlowEvent>(ev => Open(Find(tree.tvProject.Nodes, ev.FlowId)));

            var menu = new MenuStrip();
            menu.Items.Add("Save", null, (s, e) => Save());
            menu.Items.Add("Debug", null, (s, e) => Debug());
            menu.Items.Add("Install plug-in", null, (s, e) => InstallPlugin());
            Controls.Add(editor);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(tree);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        // The project names its files relative to its folder; the editors get full paths.
        TreeNode NodeOf(mnFileStruct f)
        {
            f.path = root + "\\" + f.path;
            var n = new TreeNode($"{f.file} ({f.FileType})") { Tag = f };
            foreach (var c in f.nodes.Values) n.Nodes.Add(NodeOf(c));
            return n;
        }

        static TreeNode Find(TreeNodeCollection nodes, string id)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.Tag is mnFileStruct f && f.id == id) return n;
                var c = Find(n.Nodes, id);
                if (c != null) return c;
            }
            return null;
        }

        void Open(TreeNode node)
        {
            var f = node?.Tag as mnFileStruct;
            if (f == null) return;
            IDiagrammBase c;
            switch (f.FileType)
            {
                case mnFileType.Gate: c = new ucGateControl(); break;
                case mnFileType.endpoint: case mnFileType.LOGIC: case mnFileType.FLOW:
                case mnFileType.SUBFLOW: case mnFileType.CRON: c = new ucFlowControl(); break;
                case mnFileType.RESORURCE_FILE: c = new ucPropertyControl(); break;
                default: return;
            }
            c.fileStruct = f;
            f.SetControl(c);
            c.ConfigureStyle();
            c.InitToolPanel(ToolList.Load("./tool/tool.xml"));
            c.LoadFromFile(f.path + "\\" + f.link);
            foreach (Control old in editor.Controls.Cast<Control>().ToArray()) old.Dispose();
            ((Control)c).Dock = DockStyle.Fill;
            editor.Controls.Add((Control)c);
            open = c;
        }

        void Save()
        {
            open?.SaveToFile(open.fileStruct.path + "\\" + open.fileStruct.link);
        }

        // Compiles the project as saved and debugs the open flow; CompileApp reads the project's
        // files and Plugins/ relative to the working folder, so that is the project's meanwhile.
        void Debug()
        {
            if (!(open is ucFlowControl)) return;
            var f = open.fileStruct;
            CompileApp app;
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(root);
            try
            {
                app = new CompileApp(root);
                app.Compile();
            }
            finally { Directory.SetCurrentDirectory(cwd); }
            // A copy: the form sets its own control on the flow it shows.
            var form = new debugFlowForm { compilator = app };
            form.ActiveFlow = new mnFileStruct { id = f.id, FileType = f.FileType, path = f.path, file = f.file, link = f.link };
            form.Show(this);
        }

        // The plug-in goes to the project's Plugins/, where its compile looks; its tools and
        // images go to this program's tool/ and images/.
        void InstallPlugin()
        {
            using (var d = new OpenFileDialog { Filter = "Plug-in (*.zip)|*.zip" })
            {
                if (d.ShowDialog(this) != DialogResult.OK) return;
                string name = new PluginInstall(d.FileName).Install(root + "/Plugins");
                MessageBox.Show(this, "Installed " + name);
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : "../../../../sample"));
        }
    }
}
