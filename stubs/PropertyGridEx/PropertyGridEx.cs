// Stand-in for the PropertyGridEx library: only the members this project calls.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        bool showCustom, refreshing;
        Label title, description;

        public CustomPropertyCollection Item { get; } = new CustomPropertyCollection();
        public Image DocCommentImage { get; set; }

        // The grid's own help labels (the top one is the title), or spare labels if it has none.
        public Label DocCommentTitle { get { FindDocLabels(); return title; } }
        public Label DocCommentDescription { get { FindDocLabels(); return description; } }

        // The grid's own tool bar, or a spare one if it has none.
        public ToolStrip ToolStrip => Controls.OfType<ToolStrip>().FirstOrDefault() ?? (spareToolStrip ??= new ToolStrip());
        ToolStrip spareToolStrip;

        public bool ShowCustomProperties
        {
            get => showCustom;
            set { showCustom = value; if (value) Refresh(); }
        }

        // Shows the visible items again; the grid rows are rebuilt from Item.
        public override void Refresh()
        {
            if (showCustom && !refreshing)
            {
                refreshing = true;
                try { SelectedObject = new CustomPropertiesView(Item); }
                finally { refreshing = false; }
            }
            base.Refresh();
        }

        void FindDocLabels()
        {
            if (title != null) return;
            var labels = Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Label>()).OrderBy(l => l.Top).ToList();
            title = labels.Count >= 2 ? labels[0] : new Label();
            description = labels.Count >= 2 ? labels[1] : new Label();
        }
    }
}
