using System;
using System.Xml;
using System.Xml.Serialization;

namespace ormhelper 
{
	// class helper for orm edmx (Entity Data Model)
	public class OrmHelperClass
	{
		public OrmHelperClass() 
		{
		}
		public void load(string filename) 
		{
		  XmlDocument xdoc = new XmlDocument();
		  xdoc.Load(filename);
			var nsmgr = new XmlNamespaceManager(xdoc.NameTable);
			nsmgr.AddNamespace("edmx", xdoc.DocumentElement.GetNamespaceOfPrefix("edmx"));
			var pnode = xdoc.SelectSingleNode(@"/edmx:EDMX/edmx:Runtime/edmx:StorageModels", nsmgr);
			var cnode = xdoc.SelectSingleNode(@"/edmx:EDMX/edmx:Runtime/edmx:ConceptualModels", nsmgr);
			


		}
	}

}

namespace ormhelper
{
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("", Namespace="", IsNullable=false)]
    public partial class EntityType {
        
        private EntityTypeKeyPropertyRef[] keyField;
        
        private EntityTypeProperty[] propertyField;
        
        private EntityTypeNavigationProperty[] navigationPropertyField;
        
        private string nameField;
        
        ///<remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("PropertyRef", typeof(EntityTypeKeyPropertyRef), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public EntityTypeKeyPropertyRef[] Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Property", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EntityTypeProperty[] Property {
            get {
                return this.propertyField;
            }
            set {
                this.propertyField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NavigationProperty", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EntityTypeNavigationProperty[] NavigationProperty {
            get {
                return this.navigationPropertyField;
            }
            set {
                this.navigationPropertyField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class EntityTypeKeyPropertyRef {
        
        private string nameField;
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class EntityTypeProperty {
        
        private string nameField;
        
        private string typeField;
        
        private string nullableField;
        
        private string maxLengthField;
        
        private string unicodeField;
        
        private string fixedLengthField;
        
        private string storeGeneratedPatternField;
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Nullable {
            get {
                return this.nullableField;
            }
            set {
                this.nullableField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaxLength {
            get {
                return this.maxLengthField;
            }
            set {
                this.maxLengthField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Unicode {
            get {
                return this.unicodeField;
            }
            set {
                this.unicodeField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FixedLength {
            get {
                return this.fixedLengthField;
            }
            set {
                this.fixedLengthField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StoreGeneratedPattern {
            get {
                return this.storeGeneratedPatternField;
            }
            set {
                this.storeGeneratedPatternField = value;
            }
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class EntityTypeNavigationProperty {
        
        private string nameField;
        
        private string relationshipField;
        
        private string fromRoleField;
        
        private string toRoleField;
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Relationship {
            get {
                return this.relationshipField;
            }
            set {
                this.relationshipField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FromRole {
            get {
                return this.fromRoleField;
            }
            set {
                this.fromRoleField = value;
            }
        }
        
        ///<remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ToRole {
            get {
                return this.toRoleField;
            }
            set {
                this.toRoleField = value;
            }
        }
    }
    
    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("", Namespace="", IsNullable=false)]
    public partial class EntityList {
        
        private EntityType[] itemsField;

        ///<remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EntityType")]
        public EntityType[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
 

}
