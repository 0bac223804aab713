/*
 * Builds and runs parameterized SQL for one table through ADO.NET provider factories and returns
 * the results as DataTables. DataBaseConnect keeps one static connection per
 * provider-and-connection-string pair, plus a process-wide current provider and transaction. An
 * Entity copies the current provider when it is constructed, or takes its own through SetDB, so
 * setCurrentConnect must run before entities are created if they are to get a connection that way.
 * Query options (filter, joins, output fields, grouping, sort) are stored by chainable setters and
 * only turned into SQL when select, insert, update or delete builds a DbCommand. Execute and Query
 * then open the shared connection if it is closed, attach the static transaction, and run the
 * command.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

// orm lite 
namespace ormlite
{
	// 데이터 타입 정의
	static public class DataMap
	{
		/// <summary>
		/// Renames keys using mapfield, a ';'-separated list of source=dest pairs, and copies only
		/// the pairs whose source value is non-empty. Example: mapfield "uid=id;nm=name" with
		/// source {uid:"7", nm:""} gives {id:"7"}. A null source yields an empty collection.
		/// </summary>
		static public NameValueCollection ConvertMap(NameValueCollection source,string mapfield)
		{
			NameValueCollection dest = new NameValueCollection();
			if(source == null) return dest;
			string[] afields = mapfield.Split(';');
			foreach(string mapprop in afields)
			{
				string[] fields = mapprop.Split('=');
				if(!String.IsNullOrEmpty(source[fields[0]]))
				{
					dest.Add(fields[1],source[fields[0]]);
				}
			}
			// mapping
			return dest;
		}

		// 병합 (destination,source)
		static public void Merge(NameValueCollection destination,NameValueCollection source)
		{
			// Each source key overwrites the same key in destination, so source wins on conflicts.
			// A null on either side leaves destination unchanged.
			if(destination == null) return;
			if(source == null) return;
			foreach(string item in source)
			{
				destination[item] = source[item];
			}
		}

		// md5 계산 함수
		static public String MD5Compute(String s)
		{
			// Hashes the UTF-8 bytes of s and writes each of the 16 hash bytes as three
			// zero-padded decimal digits. For example, 7 becomes "007" and 255 stays "255", so the
			// result is always 48 digits rather than hex.
			var md5 = MD5.Create();
			byte[] md5hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s));
			var sb = new StringBuilder();
			foreach (byte data in md5hash)
			{
				sb.Append(String.Format("{0:000}",data));
			}

			return sb.ToString();
		}

	}

	// current db
	public class CurrentDbProvider
	{
		/// <summary>
		/// Factory, connection and provider name that the Entity constructor copies. The factory
		/// and connection stay null, and the name empty, until setCurrentConnect fills them.
		/// </summary>
		public DbProviderFactory dbFactory = null;
		public DbConnection connection= null;
		public String ProviderName= String.Empty;	
		/// <summary>
		/// Execute and Query read the static DataBaseConnect.ActiveTransaction, not this instance
		/// property.
		/// </summary>
		DbTransaction activetransaction = null;
		public DbTransaction ActiveTransaction{
			get { return activetransaction; }
			set { activetransaction = value; }
		}
		public CurrentDbProvider(){ }
	}
	// database Connwcts
	static public class DataBaseConnect{
		/// <summary>
		/// Connection cache keyed by "provider|connectionstring". Every caller asking with the same
		/// pair gets the same DbConnection object, so entities on one database share one connection
		/// and its open or closed state.
		/// </summary>
		static SortedList cnlist = new SortedList();
		/// <summary>
		/// Process-wide provider that the Entity constructor copies from; CurrentConnection returns
		/// this same instance every time.
		/// </summary>
		static CurrentDbProvider currentProvider = new CurrentDbProvider();
		
		/// <summary>
		/// Returns the cached connection for the pair, or creates one through the provider factory,
		/// caches it and returns it unopened. Execute and Query open it on first use.
		/// </summary>
		static public DbConnection getConnection(string providerName,string connectionstring){
			string cnkey = providerName + "|" + connectionstring;
			if(cnlist[cnkey] != null)
			{
				return (DbConnection)cnlist[cnkey];
			}
			else
			{
				DbProviderFactory f = DbProviderFactories.GetFactory(providerName);
				var cn = f.CreateConnection();
				cn.ConnectionString = connectionstring;
				cnlist[cnkey] = cn;
				return (DbConnection)cnlist[cnkey];
			}
		}

		// process current
		static public CurrentDbProvider CurrentConnection() {
			return currentProvider;
		}

		/// <summary>
		/// Points the shared current provider at the pair's cached connection, creating and caching
		/// it if absent, and resolves the factory. Only entities constructed after this call pick
		/// it up, because the constructor copies the fields once.
		/// </summary>
		static public void setCurrentConnect(string providerName,string connectionstring){
			string cnkey = providerName + "|" + connectionstring;
			if(cnlist[cnkey] != null)
			{
				currentProvider.connection = (DbConnection)cnlist[cnkey];
				currentProvider.dbFactory = DbProviderFactories.GetFactory(providerName);
				currentProvider.ProviderName = providerName;
			}
			else
			{
				DbProviderFactory f = DbProviderFactories.GetFactory(providerName);
				var cn = f.CreateConnection();
				cn.ConnectionString = connectionstring;
				cnlist[cnkey] = cn;
				currentProvider.connection = cn;
				currentProvider.dbFactory = f;
				currentProvider.ProviderName = providerName;
			}

		}

		/// <summary>
		/// Static transaction that Entity.Execute and Entity.Query attach to every command they
		/// run. The caller begins and ends it, and must start it on the shared connection those
		/// commands use.
		/// </summary>
		static DbTransaction activetransaction = null;
		static public DbTransaction ActiveTransaction
		{
			get { return activetransaction; }
			set { activetransaction = value; }
		}
	}

	// entity define
	public class Entity : IEntity
	{
		/// <summary>
		/// Table name, primary key column and alias used in every generated statement.
		/// setEntityName sets all three, and alias() falls back to entityname when _alias is empty.
		/// </summary>
		public string entityname;
		public string pk;
		public String _alias;
		/// <summary>
		/// Used to create commands and data adapters; it comes from the current provider or from
		/// SetDB.
		/// </summary>
		DbProviderFactory dbFactory;
		// db
		public OnExecute OnAfterQuery;	// on after query event

		// for query
		public NameValueCollection aFilter = null;
		/// <summary>
		/// Join registrations keyed by the joined table name, or by "name as alias" for a second
		/// join on the same table. The type argument of GetList names these keys.
		/// </summary>
		public SortedList aJoin = new SortedList();	// join option
		public SortedList aExists = new SortedList();
		public int Limit=0;
		public string aGroupBy = String.Empty;
		public string aSort = String.Empty;
		public string aOutFields = String.Empty;
		/// <summary>
		/// Shared connection from DataBaseConnect; this entity does not own it.
		/// </summary>
		DbConnection cndb = null;
		string dbProvider = String.Empty;
		string connectionstr =String.Empty;

		/// <summary>
		/// create entity on the current database connection
		/// </summary>
		/// <param name="_entityname">target table name</param>
		/// <param name="_alias">target table alias name</param>
		/// <param name="_pkname">Primary key name</param>
		/// <param name="outputfields">fields define</param>
		public Entity(string _entityname,string _alias,string _pkname,string outputfields)
		{
			// Names and output fields are set first, then connection details are copied from the
			// current provider. If setCurrentConnect has not run, those details are null and SetDB
			// must be called before any query.
			setEntityName(_entityname,_pkname,_alias);
			setOutputFields(outputfields);
			CurrentDbProvider cp = DataBaseConnect.CurrentConnection();
			if(cp != null)
			{
				dbFactory = cp.dbFactory;
				cndb = cp.connection;
				dbProvider = cp.ProviderName;
				sIdentity = identitycommand(cp.ProviderName);
			}
		}

		#region property functions

		// alias define
		public string alias() {
			return (!String.IsNullOrEmpty(_alias)) ? _alias : entityname;
		}

		/// <summary>
		/// set database connection
		/// </summary>
		/// <param name="providerName">"system.data.Sqlclient" | "system.data.SqlServerce.4.0" | MySqlConnector</param>
		/// <param name="connectionstring"></param>
		public void SetDB(string providerName,string connectionstring){
			// Replaces the connection copied in the constructor with the cached one for this pair,
			// and recomputes the identity query for the new provider.
			dbProvider = providerName;
			connectionstr = connectionstring;
			cndb = DataBaseConnect.getConnection(providerName,connectionstring);
			dbFactory = DbProviderFactories.GetFactory(providerName);

			// identity command
			sIdentity = identitycommand(providerName);
		}

		/// <summary>
		/// set table name , pk , alias
		/// </summary>
		/// <param name="name"> target table name </param>
		/// <param name="pk">Primary key name</param>
		/// <param name="alias"> target table alias name</param>
		/// <returns>own reference</returns>
		public Entity setEntityName(string name,string pk,string alias) {
			entityname = name; this.pk = pk; _alias = alias;
			return this;
		}

		/// <summary>
		/// set global filter setting
		/// </summary>
		/// <param name="aFilter"> filter propterties</param>
		/// <returns>own object</returns>
		public Entity setFilter(NameValueCollection aFilter)
		{
			// Stores a copy, so later changes to the caller's collection do not affect this
			// entity.
			this.aFilter = new NameValueCollection(aFilter);

			return this;
		}

		ArrayList ArrayToArrayList(String[] l){
			var li = new ArrayList();
			foreach(String s in l){
				li.Add(s);
			}
			return li;
		}
		/// <summary>
		/// add join for query
		/// </summary>
		/// <param name="entity"> left of join</param>
		/// <param name="aByFields">entity right table</param>
		/// <param name="type">join type</param>
		/// <returns>own object</returns>
		public Entity addJoin(Entity entity,string[] aByFields,string type)
		{
			// aByFields[0] is a column of this entity and aByFields[1] a column of the joined one,
			// and type goes before "join". Example: joining dept aliased d with {"deptid","id"}
			// and "left" on an entity aliased e yields " left join dept as d on ( 1 = 1  AND
			// e.deptid = d.id)".
			SortedList l = new SortedList();
			ArrayList al = ArrayToArrayList(aByFields);
		
			l.Add("entity",entity);
			l.Add("byfields",al);
			l.Add("type",type);

			// A second join to the same table is keyed "name as alias", so it needs a distinct
			// alias to get its own key.
			if(aJoin[entity.entityname] == null) {
				aJoin[entity.entityname] = l;
			}
			else {
				aJoin[(entity.entityname + " as " + entity._alias)] = l;				
			}
			return this;
		}
		// add exist fo query
		public Entity addExists(Entity entity,ArrayList aByFields,bool bNot)
		{
			// Only the first registration per table name is kept; later calls for the same table
			// are ignored.
			if(aExists[entity.entityname] == null)
			{
				SortedList s = new SortedList();
				s["entity"] = entity;
				s["byfields"] = aByFields;
				s["opnot"] = bNot;
				aExists[entity.entityname] = s;
			}
			return this;
		}
		
		/// <summary>
		/// set page limit sql option
		/// </summary>
		/// <param name="ilim"> limit offsets</param>
		/// <returns>own object</returns>
		public Entity setLimit(int ilim)
		{
			Limit = ilim;
			return this;
		}

		/// <summary>
		/// set select group by
		/// </summary>
		/// <param name="aFields"> fields define</param>
		/// <returns> own object</returns>
		public Entity groupBy(string aFields)
		{
			aGroupBy = aFields;
			return this;
		}

		/// <summary>
		/// set select order by
		/// </summary>
		/// <param name="aFields"> fields define</param>
		/// <returns> own object</returns>
		public Entity sortBy(string aFields)
		{
			aSort = aFields;
			return this;
		}

		/// <summary>
		/// set target query fileds
		/// </summary>
		/// <param name="aFields">fields define</param>
		/// <returns> own object</returns>
		public Entity setOutputFields(string aFields)
		{
			aOutFields = aFields;
			return this;
		}

		/// <summary>
		/// make clone for each
		/// </summary>
		/// <returns>cloned entity object </returns>
		public Entity Clone(){

			// Shallow copy: the clone shares aFilter, aJoin, aExists and the connection with the
			// original, so adding a join to one adds it to both. Reassigned fields such as aSort
			// or aOutFields stay independent.
			return (Entity)this.MemberwiseClone();


		}
		#endregion

		#region DAO interface 
		/// <summary>
		/// execute and note runtime result
		/// </summary>
		/// <param name="sql">sql query object</param>
		/// <returns>affected result  datatable</returns>
		public DataTable Execute(DbCommand sql,bool bIdentity)
		{
			// The result is one row. "res" holds the affected-row count, and the pk column holds
			// the identity query's result when bIdentity is set, otherwise DBNull.
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("res",Type.GetType("System.Int32")));
			dt.Columns.Add(new DataColumn(this.pk,Type.GetType("System.String")));

			int resultcount = 0;
			// Opens the shared connection if it is closed and leaves it open for later calls.
			if(this.cndb.State == System.Data.ConnectionState.Closed) this.cndb.Open();
			sql.Connection = this.cndb;
			sql.Transaction = (DataBaseConnect.ActiveTransaction != null)? DataBaseConnect.ActiveTransaction : null;
			resultcount= sql.ExecuteNonQuery();
			DataRow r = dt.NewRow();
			r["res"] = resultcount;
			// identity  part
			if(bIdentity)
			{
				// Runs the provider's identity query (sIdentity) on the same connection and
				// transaction right after the statement, and stores its scalar in the pk column.
				DbCommand c = this.cndb.CreateCommand();
				c.Transaction = (DataBaseConnect.ActiveTransaction != null)? DataBaseConnect.ActiveTransaction : null;
				c.CommandText = sIdentity;
				object a = c.ExecuteScalar();
				r[this.pk] = a;
			}
			dt.Rows.Add(r);
			return dt;
		}

		/// <summary>
		/// execute query will return query result
		/// </summary>
		/// <param name="sql">sql query object</param>
		/// <returns>query result</returns>
		public DataTable Query(DbCommand sql)
		{
			var dt = new DataTable();
			if(this.cndb.State ==  System.Data.ConnectionState.Closed) this.cndb.Open();
			// Fills a new table through a provider data adapter, so dbFactory must already be set.
			var adapter = this.dbFactory.CreateDataAdapter();
			sql.Connection = this.cndb;
			sql.Transaction = (DataBaseConnect.ActiveTransaction != null)? DataBaseConnect.ActiveTransaction : null;
			adapter.SelectCommand = sql;
			adapter.Fill(dt);
			return dt;
		}

		/// <summary>
		/// root summary set filter summary
		/// </summary>
		/// <param name="type">query type(NONE:EXECEPT JOIN, )</param>
		/// <param name="aparams">select params</param>
		/// <returns>result List Datatable</returns>
		public DataTable GetList(string type,NameValueCollection aparams)
		{
			// type selects joins: "NONE" or empty means none, otherwise a comma-separated list of
			// aJoin keys. aparams keys follow makewhereparam's syntax, and the entity filter is
			// merged into aparams.
			return Query(getSql(type,aparams));
		}

		/// <summary>
		/// get a rows
		/// </summary>
		/// <param name="id">id string</param>
		/// <returns>result one rows DataTable </returns>
		public DataTable one(string id)
		{
			// Selects by primary key with no joins. The entity filter still applies, so a row
			// excluded by the filter gives an empty table.
			var p = new NameValueCollection();
			p[pk] = id;
			return Query(getSql("NONE",p));
		}

		/// <summary>
		/// get self tree list order letf right topology
		/// </summary>
		/// <param name="rootid">parent id string</param>
		/// <param name="parentfname">parent column name</param>
		/// <param name="aTreeLeft">left|right|depth parametetr </param>
		/// <param name="type">tree type = LRTREE</param>
		/// <returns></returns>
		public DataTable treelist(string rootid,string parentfname,string aTreeLeft,string type)
		{
			// Nested-set query in which aTreeLeft names the left, right and depth columns. Anchor
			// rows (alias_1) are the row whose pk is rootid, or every depth-1 row when rootid is
			// empty, and each row whose left/right range lies inside an anchor's range is
			// returned. Example with alias c: "from cat as c_1 inner join cat as c on ( c.lft >=
			// c_1.lft AND c.rgt <= c_1.rgt ) where 1 = 1 ... AND c_1.depth = 1". Any type other
			// than LRTREE leaves the command text empty.
			string sql = "";
			string whereids = "";
			var cmd = this.dbFactory.CreateCommand();
			if(type.ToUpper().Equals("LRTREE"))	
			{			
				var lr = aTreeLeft.Split(',');
				// makewhere
				whereids = 	String.IsNullOrEmpty(rootid) ?
						String.Format(@" AND {0}_1.{1} = 1 ",alias(),lr[2]) :
						String.Format(@" AND {0}_1.{1}=@rootid ",alias(),pk) ;
				// rootid is added before makewhere, so filter parameter names, which include the
				// parameter count, are numbered after it.
				if(!String.IsNullOrEmpty(rootid)) AddToDbCommand(ref cmd,"rootid",rootid);


				sql = " select ";
				sql = sql + makeoutputfields("") +  
				" from " + entityname + " as " + alias() + "_1 \n\t";
				sql = sql + " inner join "+ entityname + " as " + alias() + " on ( ";
				sql = sql + alias() + "." + lr[0] + " >= " + alias() + "_1." + lr[0] + 
				" AND " + alias() + "." + lr[1] +	" <= " + alias() + "_1." + lr[1] ;
				sql = sql + " ) ";  
				// Filter columns get the inner alias, so they restrict the returned rows, not the
				// anchor rows.
				sql = sql + " \n\t" + makewhere(ref cmd,new NameValueCollection(),aFilter) ;
				sql = sql + "  \n\t" + whereids + " " + makesort();
			}
			cmd.CommandText = sql;
			return Query(cmd);
		}

		/// <summary>
		/// get the select DbCommand
		/// </summary>
		/// <param name="type"></param>
		/// <param name="aparams"></param>
		/// <returns></returns>
		public DbCommand getSql(string type,NameValueCollection aparams)
		{
			return select(type,aparams);
		}

		/// <summary>
		/// insert or update or direct set data 
		/// </summary>
		/// <param name="aParams">set parameter </param>
		/// <param name="SetCmd">set command "Amt = Amt + 1"</param>
		/// <returns>resultset maxid of inserting or effected rows </returns>
		public DataTable Set(NameValueCollection aParams,string SetCmd="")
		{
			// An insert happens only when the pk value is empty and no SetCmd is given; otherwise
			// the row with that pk is updated. An empty aParams runs nothing and returns an empty
			// table.
			bool insertmode=false;
			var rset = new DataTable();
			if(aParams.Count > 0){
				insertmode = (String.IsNullOrEmpty(aParams[pk]) && String.IsNullOrEmpty(SetCmd));
				var comm = (insertmode)? insert(aParams) : update(aParams,SetCmd);
				rset.Columns.Add(new DataColumn(pk,Type.GetType("System.String")));
				rset = Execute(comm,insertmode);
				// Execute leaves the pk column empty for updates, so the given pk is copied in and
				// callers get the id in both modes.
				if(!insertmode) {
					if(rset.Rows.Count > 0)
						rset.Rows[0][pk] = aParams[pk];
				}
			}
			return rset;
		}

		/// <summary>
		/// rowset delete process
		/// </summary>
		/// <param name="aParams">deletion filter</param>
		/// <returns>Resultset datatable</returns>
		public DataTable Del(NameValueCollection aParams)
		{
			DataTable dt = null;
			
			// Returns null when aParams is empty, so nothing is deleted without a condition.
			if(aParams.Count > 0) {
				var comm = delete(aParams);
				dt = Execute(comm,false);
			}
			return dt;
		}

		/// <summary>
		/// delete one rows
		/// </summary>
		/// <param name="id">id string</param>
		/// <returns>Resultset datatable</returns>
		public DataTable DelById(string id) {
			var p = new NameValueCollection();
			p[pk] = id;
            return Del(p);
		}

		/// <summary>
		/// preparing each processing
		/// </summary>
		/// <param name="type">query type</param>
		/// <param name="callback">actual scope</param>
		/// <returns></returns>
		public DataSet Each(object type,object callback) {
			// Always returns null.
			return null;
		}

		#endregion

		#region methods 
		public void AddToDbCommand(ref DbCommand dbCommand,string FieldName,string FieldValue)
		{
			string name = "@" + FieldName;
			DbParameter p = dbCommand.CreateParameter();
			p.ParameterName = name;
			p.Value = FieldValue;
			dbCommand.Parameters.Add(p);
		}

		DbCommand insert(NameValueCollection afields) {
			string insertsql = " insert into " + this.entityname;
			String flist = "(" ;
			String vlist = " values (";
			DbCommand sqlcmd = dbFactory.CreateCommand();
			// iMaxLoop is the index of the last non-pk field and is used to drop the trailing
			// comma. Example: keys name, age, id with pk id give 3 - 1 - 1 = 1, so the field list
			// is "(name, age )". Only a pk, or no keys, gives -1 and a null command.
			int iMaxLoop = afields.Count - 1 - ((Array.IndexOf(afields.AllKeys,this.pk) >= 0) ? 1 : 0);
			if(iMaxLoop < 0) return null;
			int i=0;
			foreach(String key in afields)
			{
				// pk no input;
				if(!key.Equals(this.pk))
				{
					flist += key;
					flist += (i < iMaxLoop) ? ", " : "";
					
					// value 
					vlist += String.Format("@{0}",key);
					vlist += (i < iMaxLoop) ? ", " : "";
					i ++;
				}
			}
			flist += " ) ";
			vlist += " )";
			
			insertsql = insertsql + flist + vlist;
			sqlcmd.CommandText = insertsql;

			// Every key, the pk included, is bound as a parameter.
			foreach(String key in afields)
			{
				// add to List
				AddToDbCommand(ref sqlcmd,key,afields[key]);
			}
			
			return sqlcmd;
		}

		DbCommand update(NameValueCollection afields,string SetCmd = "") 
		{
			DbCommand sqlcmd = dbFactory.CreateCommand();
			String Q = String.Format("update {0} SET ",entityname);
			
			if(String.IsNullOrEmpty(SetCmd)) {
				int iMaxLoop = afields.Count - 1 - ((Array.IndexOf(afields.AllKeys,this.pk) >= 0) ? 1 : 0);
				int i=0;
				foreach(String key in afields) 
				{
					// pk no input;
					if(!key.Equals(this.pk))
					{
						Q += String.Format("{0} = @{0}",key);
						Q += (i < iMaxLoop) ? ", " : "";
						AddToDbCommand(ref sqlcmd,key,afields[key]);	
						i ++;
					}
				}
			} else {
				Q += SetCmd;
				// command test 
				string regexpression = @"@([_a-zA-Z]+)" ;
				var rx = new Regex(regexpression);
				string test = SetCmd;
				foreach(Match m in rx.Matches(test)) {
					AddToDbCommand(ref sqlcmd,m.Value.Substring(1),afields[m.Value.Substring(1)]);
				}
			}

			Q += String.Format(@" where {0} = @{0}",this.pk);
			AddToDbCommand(ref sqlcmd,
				this.pk, afields[this.pk]);
			sqlcmd.CommandText = Q;

			return sqlcmd;
		}

		DbCommand delete(NameValueCollection afields) {
			
			DbCommand sqlcmd = dbFactory.CreateCommand();
			// Each key adds "AND (key = @key)" after the always-true "1 = 1", so a row is deleted
			// only when all keys match.
			String Q = String.Format(@"delete from  {0}  where 1 = 1 ",entityname);

			foreach(String key in afields) 
			{
				Q += String.Format(@"AND ({0} = @{0})",key);
				AddToDbCommand(ref sqlcmd,key, afields[key]);
			}
			sqlcmd.CommandText = Q;

			return sqlcmd;
		}
		
		/// <summary>
		/// Plain names get the alias prefix, and entries containing "(" or "." are copied as
		/// written. Example with alias e and "id,name,count(*)": "e.id,e.name,count(*)"; empty or
		/// "*" gives "e.*". For each join key in jointype, the joined entity's own list is appended
		/// with its alias, but only if it set output fields.
		/// </summary>
		string makeoutputfields(string jointype)
		{
			String cmd = String.Empty;
			if(!String.IsNullOrEmpty(this.aOutFields) && 
				!this.aOutFields.Equals("*")){
				string[] afields = this.aOutFields.Split(',');
				int idx=0,i2 = afields.Length ;
				foreach(string se in afields) {
					if(!se.Contains("(") && !se.Contains(".")) {
						cmd = cmd + alias() + "." + se; 	
					}
					else {
						cmd += se;
					}
					cmd += (idx < i2 -1 )? "," : "";
					idx++;
				}
			}else{
				cmd = cmd + alias() + ".*";
			}

			if(!jointype.Equals("NONE") && !String.IsNullOrEmpty(jointype)){
				string[] atypes = jointype.Split(',');
				if(atypes.Length > 0)
				{
					foreach(string t in atypes)
					{
						SortedList r = (SortedList)this.aJoin[t];
						if(r == null) continue;
						Entity ce = (Entity)r["entity"];
						if(ce != null){
							if(!String.IsNullOrEmpty(ce.aOutFields)){							
								cmd = cmd + "," + ce.makeoutputfields("");
							}
						}
					}
				}
			}

			return cmd;
		}

		// make joinquery
		string makejoin(string jointype) 
		{
			// Builds one join clause for each key in jointype that exists in aJoin. Unknown keys
			// are skipped, and "NONE" or an empty type adds nothing.
			String cmd = String.Empty;
			if(this.aJoin.Count > 0) {
				if(!jointype.Equals("NONE") && !String.IsNullOrEmpty(jointype))
				{
					string[] atypes = jointype.Split(',');
					if(atypes.Length > 0)
					{
						foreach(string t in atypes)
						{
							SortedList r = (SortedList)this.aJoin[t];
							if(r == null) continue;
							Entity ce = (Entity)r["entity"];
							ArrayList fs = (ArrayList)r["byfields"];
							if(ce != null && fs.Count > 0){
							cmd +=	String.Format(" {1} join {0}",
										ce.entityname, r["type"] );
							cmd += !String.IsNullOrEmpty(ce._alias ) ? 
										String.Format(" as {0}",  ce._alias)  : "" ;
							
							cmd += " on ( 1 = 1 ";
							cmd += String.Format( 
											" AND {0}.{1} = {2}.{3}", alias(),
											fs[0],ce.alias(),fs[1]);
							cmd += ") \n\t" ; 
							}
						}
					}
				}
			}
			return cmd;
		}
		//########  wherecommand staring 
		string makewhereparam(ref DbCommand cmd,string key,string value)
		{
			// A key is either a bare column or four $-separated parts: column$order$logic$compare,
			// where logic defaults to AND and compare to "=". The parameter name is the column
			// with dots turned into underscores plus the current parameter count, which keeps
			// names unique. Example: "price$1$OR$>=" with no prior parameters and alias e returns
			// "1@#@ OR  ( e.price >= @price0 )". The text before "@#@" is the order token, which
			// is empty for bare keys.
			string[] keyparam = key.Split('$');
			String whercmd = String.Empty;
			// @a(order) $table.column $op , $optype(AND, OR) $compare
			string poldkey = keyparam[0].Replace(".","_") + cmd.Parameters.Count;
			keyparam[0] =  (keyparam[0].Contains(".")) ? keyparam[0] : String.Format("{0}.{1}",alias(),keyparam[0]);
			AddToDbCommand(ref cmd,poldkey,value);
			if(keyparam.Length == 1) {
				whercmd += String.Format("@#@AND ({0} = @{1}) ",keyparam[0],poldkey);
			} else {
				whercmd = whercmd + String.Format("{0}@#@ ",keyparam[1]) + 
				((String.IsNullOrEmpty(keyparam[2]))? " AND " : keyparam[2] + " ") +
				" ( " + keyparam[0] + " " ;
				whercmd = whercmd +  ((String.IsNullOrEmpty(keyparam[3]))? "= " : keyparam[3]) + " @"  + poldkey + " )";
			}


			return whercmd;
		}
		
		/// <summary>
		/// Merges afilter into aparams, writing into the caller's collection, then groups
		/// conditions by order token. SortedList yields the groups in sorted key order, with bare
		/// keys under "NONE", and conditions keep insertion order within a group. Each fragment
		/// carries its own AND or OR, hence the leading "where 1 = 1".
		/// </summary>
		string makewhere(ref DbCommand cmd,NameValueCollection aparams,NameValueCollection afilter) {
			String cmd2 = String.Empty;
			if(afilter != null) DataMap.Merge(aparams,afilter);
			cmd2 = " where 1 = 1 ";
			if(aparams.Count <= 0) return cmd2; 
			SortedList orditem= new SortedList();
			foreach(String key in aparams)
			{
				string value = aparams[key];
				string acmd = makewhereparam(ref cmd,key,value);
				// organize 
				string[] targ = acmd.Split(new string[]{"@#@"},StringSplitOptions.None);
				string order = String.IsNullOrEmpty(targ[0]) ? "NONE" : targ[0];
				if(orditem[order] == null)
				{
					orditem[order] = new ArrayList();
				}
				ArrayList o = (ArrayList)orditem[order];
				o.Add(targ[1]);
			}
			foreach(string s in orditem.Keys)
			{
				ArrayList o = (ArrayList)orditem[s];
				for(int k=0;k<= o.Count - 1;k ++)
				{
					cmd2 += (String)o[k] + " \n\t";
				}
			}

			return cmd2;		

		}

		/// <summary>
		/// Same prefix rule as the output fields: "dept,max(sal)" with alias e gives " group by
		/// e.dept,max(sal)".
		/// </summary>
		string makegroupby()
		{
			String cmd = String.Empty;
			if(String.IsNullOrEmpty(aGroupBy)) return cmd;
			cmd = " group by ";
			string[] aFields = this.aGroupBy.Split(',');
			int idx=0,i2 = aFields.Length ;
			foreach(string se in aFields) {
				if(!se.Contains("(") && !se.Contains(".")) {
					cmd += String.Format("{0}.{1}",alias(),se); 	
				}
				else {
					cmd += se;
				}
				cmd += (idx < i2 - 1) ? "," : "";
				idx++;
			}


			return cmd;
		}

		/// <summary>
		/// Same prefix rule, and a direction can sit inside an entry: "name desc" becomes "e.name
		/// desc".
		/// </summary>
		string makesort()
		{
			String cmd = String.Empty;
			if(String.IsNullOrEmpty(aSort)) return cmd;
			cmd = " order by ";
			string[] aFields = this.aSort.Split(',');
			int idx=0,i2 = aFields.Length ;
			foreach(string se in aFields) {
				// (exact field desctextor  , (max(*),avg(table.col)) )
				if(!se.Contains("(") && !se.Contains(".")) {
					cmd += String.Format("{0}.{1}",alias(),se); 	
				}
				else {
					cmd += se;
				}
				cmd += (idx < i2 - 1) ? "," : "";
				idx++;
			}


			return cmd;
		}

		string makeexists()
		{
			String cmd = String.Empty;
			return cmd;
		}

		// for db functions
		DbCommand select(string type,NameValueCollection aparams){
			// Builds the statement in clause order: fields, from with alias, joins, where (which
			// also adds the parameters to cmd), group by and order by. The command has no
			// connection until Query attaches one.
			DbCommand cmd = dbFactory.CreateCommand() ;
			
			#region old
			String orgsql = String.Empty;
			orgsql = " select ";
			orgsql = orgsql + makeoutputfields(type) + 
			" from " + String.Format("{0} as {1} \n\t",entityname,alias());
			orgsql = orgsql + makejoin(type) + " \n\t" + 
			makewhere(ref cmd,aparams,aFilter) + " \n\t " + makeexists();

			
			orgsql += makegroupby();
			orgsql += makesort();

			cmd.CommandText = orgsql;
			return cmd;
			#endregion
		}
		#endregion
	
		public DbCommand GetDbCommand() {
			// Returns a command on this entity's connection, or null if none was set; no
			// transaction is attached here.
			if(cndb != null) {
				return cndb.CreateCommand();
			}
			else {
				return null;
			}
		}
		public DbConnection GetDbConnection {
			get { return this.cndb;}
		}
		// identify string
		string sIdentity = String.Empty;
		/// <summary>
		/// Picks the last-generated-key query by a case-insensitive substring match on the provider
		/// name, and the mysql and sqlite checks run last so they override the others. Example:
		/// "System.Data.SqlClient" gives "select SCOPE_IDENTITY() as id ", while an empty or
		/// unmatched name keeps " select last_identity()".
		/// </summary>
		private string identitycommand(string provider){
			string cmd = " select last_identity()";
			string sp =provider.ToLower();
			if(sp.Contains("system.data.sqlserverce"))
			{
				cmd = "select @@IDENTITY as id ";
			}
			else if(sp.Contains("system.data.sqlclient"))
			{
				cmd = "select SCOPE_IDENTITY() as id ";
			}

			if(sp.Contains("mysql"))
			{
				cmd = "select LAST_INSERT_ID() as id ";
			}
			if(sp.Contains("sqlite"))
			{
				cmd = "select last_insert_rowid() as id";
			}
			return cmd;

		}

	}

	#region Interace
	/// <summary>
	/// Contract of Entity: chainable setters that return the entity, and data-access methods that
	/// return DataTables or commands.
	/// </summary>
	interface IEntity 
	{
		#region setting Functions
		Entity setEntityName(string name,string pk,string alias);
		Entity setFilter(NameValueCollection aFilter);
		Entity addJoin(Entity entity,string[] aByFields,string type);
		Entity addExists(Entity entity,ArrayList aByFields,bool bNot);
		Entity setLimit(int ilim);
		Entity groupBy(string aFields);
		Entity sortBy(string aFields);
		Entity setOutputFields(string aFields);
		Entity Clone();

		#endregion
	
		#region DAO Fuctions
		DataTable Execute(DbCommand sql,bool bIdentity);
		DataTable Query(DbCommand sql);
		DataTable GetList(string type,NameValueCollection aparams);
		DataTable one(string id);
		DataTable treelist(string rootid,string parentfname,string aTreeLeft,string type);
		DbCommand getSql(string type,NameValueCollection aparams);
		DataTable Set(NameValueCollection aParams,string SetCmd="");
		DataTable Del(NameValueCollection aParams);
		DataTable DelById(string id);
		DataSet Each(object type,object callback);
		#endregion
	}

	#endregion
	#region geometric
	/// <summary>
	/// call back function for after query event
	/// </summary>
	/// <param name="tbl">query result datatable</param>
	/// <param name="qtype">query type</param>
	public delegate void OnExecute(DataTable tbl,QueryType qtype);

	// query type
	public enum QueryType { select, insert , update, delete, command}
	#endregion
}
