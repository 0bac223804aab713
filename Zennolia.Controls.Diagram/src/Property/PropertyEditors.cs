/*
 * Supplies the property grid with two modal editors and a keyword lookup. PropertyTextEditor opens
 * a text dialog and returns the new text on OK. mnFieldListEditor opens a list dialog on a
 * property-and-field pair and returns the same object. keywordsByName maps a colour name to a
 * comma-separated keyword list.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Zingy.helpers;
using static Zennolia.helpers.splForm;

namespace Zennolia.Controls.Diagram.Property
{
    public delegate void PropertyValueChanged(object s, PropertyValueChangedEventArgs e);

    /// <summary>Edits a text value in TextEditForm; the form's Save keeps the new text.</summary>
    public class PropertyTextEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A null value opens the dialog empty; any result other than OK returns the original
            // value, so the grid records no edit.
            using (var f = new TextEditForm { TextData = value?.ToString() ?? "" })
                return f.ShowDialog() == DialogResult.OK ? f.TextData : value;
        }
    }

    /// <summary>Edits the records of a dictionary property in mnFieldListForm, in place.</summary>
    public class mnFieldListEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A value that is not this exact Pair type is returned without opening a dialog; the
            // dialog result is ignored and the same object always comes back.
            if (value is Pair<ToolElementProperty, mnField> pair)
                using (var f = new mnFieldListForm())
                {
                    f.InitPropertyListEditor(pair.Item1, pair.Item2);
                    f.ShowDialog();
                }
            return value;
        }
    }

    /// <summary>The keyword lists ucT4Template colours, comma-separated.</summary>
    public static class syntaxHighliterKeywords
    {
        public static string keywordsByName(string name)
        {
            // Names match exactly, case included; an unknown name gives an empty string.
            switch (name)
            {
                case "salmon": return "true,false,null,this,base,value";
                case "blue": return "if,else,for,foreach,while,do,switch,case,default,break,continue,return,new,var,in,is,as,using,namespace,class,public,private,protected,internal,static,void,try,catch,finally,throw";
                case "navy": return "string,int,long,bool,double,decimal,float,char,byte,object,dynamic,DateTime,Guid";
                case "brown": return "template,output,assembly,import,include,parameter,language,extension,hostspecific,debug";
                default: return "";
            }
        }
    }
}
