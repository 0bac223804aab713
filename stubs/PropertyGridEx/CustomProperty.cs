// Stand-in for the PropertyGridEx library: only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace PropertyGridEx
{
    public class CustomProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public bool IsReadOnly { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public UITypeEditor CustomEditor { get; set; }
        public CustomChoices Choices { get; set; }
    }

    public class CustomPropertyCollection : List<CustomProperty>
    {
        public void Add(string name, object value, bool isReadOnly, string category, string description, bool visible)
        {
            Add(new CustomProperty { Name = name, Value = value, IsReadOnly = isReadOnly, Category = category, Description = description, Visible = visible });
        }
    }

    // The values offered in an item's drop-down list.
    public class CustomChoices : ArrayList
    {
        public CustomChoices(Array values, bool sorted)
        {
            AddRange(values);
            if (sorted) Sort();
        }
    }

    // What the grid shows: one property per visible item.
    class CustomPropertiesView : CustomTypeDescriptor
    {
        readonly PropertyDescriptorCollection props;

        public CustomPropertiesView(IEnumerable<CustomProperty> items)
        {
            props = new PropertyDescriptorCollection(items.Where(i => i.Visible).Select(i => (PropertyDescriptor)new ItemDescriptor(i)).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties() => props;
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => props;
        public override object GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    class ItemDescriptor : PropertyDescriptor
    {
        readonly CustomProperty item;

        public ItemDescriptor(CustomProperty item)
            : base(item.Name, new Attribute[] { new CategoryAttribute(item.Category), new DescriptionAttribute(item.Description ?? "") })
        {
            this.item = item;
        }

        public override Type ComponentType => typeof(CustomPropertiesView);
        public override Type PropertyType => item.Value?.GetType() ?? typeof(string);
        public override bool IsReadOnly => item.IsReadOnly;
        public override TypeConverter Converter => item.Choices != null ? new ChoicesConverter(item.Choices) : base.Converter;
        public override object GetValue(object component) => item.Value;
        public override void SetValue(object component, object value) { item.Value = value; OnValueChanged(component, EventArgs.Empty); }
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
        public override object GetEditor(Type editorBaseType) => item.CustomEditor != null && editorBaseType == typeof(UITypeEditor) ? item.CustomEditor : base.GetEditor(editorBaseType);
    }

    class ChoicesConverter : StringConverter
    {
        readonly CustomChoices choices;
        public ChoicesConverter(CustomChoices choices) { this.choices = choices; }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(choices);
    }
}
