/*
 * Runs the ormlite Entity class against a SQLite database file that is created fresh for each test
 * and deleted afterwards. The constructor makes the database the current connection, creates the
 * dept, emp and tree tables, and seeds depts 1 Sales and 2 Lab. It also seeds employees 1 Bora
 * (dept 1, salary 90), 2 Ana (1, 120) and 3 Chen (2, 150). Every expected id and count below
 * follows from these seed rows.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using ormlite;
using Xunit;

namespace tests.Orm
{
    public class OrmTests : IDisposable
    {
        readonly string db = Path.Combine(Path.GetTempPath(), "ormtest" + Guid.NewGuid().ToString("N") + ".db");
        readonly Entity dept, emp;

        /// <summary>
        /// Takes alternating key and value strings. An odd count throws IndexOutOfRangeException,
        /// and a repeated key keeps its last value.
        /// </summary>
        static NameValueCollection V(params string[] kv)
        {
            var c = new NameValueCollection();
            for (int i = 0; i < kv.Length; i += 2) c[kv[i]] = kv[i + 1];
            return c;
        }

        public OrmTests()
        {
            DataBaseConnect.setCurrentConnect("Mono.Data.Sqlite", "Data Source=" + db);
            dept = new Entity("dept", "d", "id", "name");
            emp = new Entity("emp", "e", "id", "id,name,salary");
            var ddl = emp.GetDbCommand();
            ddl.CommandText = "create table dept (id integer primary key autoincrement, name text, code text);" +
                "create table emp (id integer primary key autoincrement, name text, dept_id integer, salary integer);" +
                "create table tree (id integer primary key autoincrement, name text, lft integer, rgt integer, depth integer);";
            // One command runs all three create statements.
            emp.Execute(ddl, false);
            dept.Set(V("name", "Sales", "code", "S"));
            dept.Set(V("name", "Lab", "code", "L"));
            emp.Set(V("name", "Bora", "dept_id", "1", "salary", "90"));
            emp.Set(V("name", "Ana", "dept_id", "1", "salary", "120"));
            emp.Set(V("name", "Chen", "dept_id", "2", "salary", "150"));
        }

        public void Dispose()
        {
            // The connection is closed before the file is deleted, because an open SQLite file may
            // be locked.
            emp.GetDbConnection.Close();
            File.Delete(db);
        }

        [Fact]
        public void SetInsertsWithNewIdentityAndUpdatesByKey()
        {
            var inserted = emp.Set(V("name", "Dan", "dept_id", "2", "salary", "70"));
            // Three employees are seeded, so the next autoincrement id is 4.
            Assert.Equal(4, Convert.ToInt32(inserted.Rows[0]["id"]));
            var updated = emp.Set(V("id", "4", "salary", "75"));
            Assert.Equal(1, updated.Rows[0]["res"]);
            Assert.Equal("75", emp.one("4").Rows[0]["salary"].ToString());
            // The custom set clause reads the extra @add value: 75 + 5 gives 80.
            var bySetCmd = emp.Set(V("id", "4", "add", "5"), "salary = salary + @add");
            Assert.Equal("80", emp.one("4").Rows[0]["salary"].ToString());
            // One field; the empty key last; the key last in an update; a text key.
            Assert.Equal("3", dept.Set(V("name", "Ops")).Rows[0]["id"]);
            // An empty id is expected to count as missing, so this inserts and gets id 5.
            Assert.Equal("5", emp.Set(V("name", "Eve", "id", "")).Rows[0]["id"]);
            Assert.Equal(1, emp.Set(V("salary", "85", "id", "4")).Rows[0]["res"]);
            Assert.Equal("85", emp.one("4").Rows[0]["salary"].ToString());
            Assert.Equal("S", new Entity("dept", "d", "code", "name").Set(V("code", "S", "name", "Shop")).Rows[0]["code"]);
        }

        [Fact]
        public void GetListFiltersJoinsAndSorts()
        {
            emp.addJoin(dept, new[] { "dept_id", "id" }, "LEFT").sortBy("name");
            // The filter key packs the column, the connective and the operator: salary > 100 keeps
            // Ana (120) and Chen (150) and drops Bora (90). r[3] is the joined dept name that
            // follows the three listed columns.
            var rows = emp.GetList("dept", V("salary$1$AND$>", "100"));
            Assert.Equal(new[] { "Ana|Sales", "Chen|Lab" },
                rows.Rows.Cast<System.Data.DataRow>().Select(r => r["name"] + "|" + r[3]));
            var plain = emp.GetList("NONE", V("name", "Bora"));
            Assert.Single(plain.Rows);
            // With "NONE" no join columns are added, leaving only id, name and salary.
            Assert.Equal(3, plain.Columns.Count);
            Assert.Single(emp.GetList("NONE", V("e.name", "Ana")).Rows);
            // Two conditions on one column are combined: 100 < salary < 140 leaves only Ana.
            Assert.Equal("Ana", emp.GetList("NONE", V("salary$1$AND$>", "100", "salary$1$AND$<", "140")).Rows[0]["name"]);
            Assert.Single(new Entity("emp", "", "id", "id,name").GetList("NONE", V("name", "Ana")).Rows);
            emp.Set(V("name", "Eve", "dept_id", "9", "salary", "200"));
            var inner = new Entity("emp", "e", "id", "name").addJoin(dept, new[] { "dept_id", "id" }, "INNER");
            // Eve's dept 9 does not exist. Of the four employees, the inner join therefore returns
            // three, while emp's LEFT join would keep Eve.
            Assert.Equal(3, inner.GetList("dept", new NameValueCollection()).Rows.Count);
        }

        [Fact]
        public void GlobalFilterIsMergedIntoEveryQuery()
        {
            emp.setFilter(V("dept_id", "1"));
            // Only Bora and Ana are in dept 1. Chen (id 3) is in dept 2, so one("3") is filtered
            // out too.
            Assert.Equal(2, emp.GetList("NONE", new NameValueCollection()).Rows.Count);
            Assert.Empty(emp.one("3").Rows);
        }

        [Fact]
        public void TreeListReturnsTheNodesInsideTheRoot()
        {
            var tree = new Entity("tree", "t", "id", "id,name");
            // Nested-set rows: root spans 1 to 6 and contains left (2 to 3); other (7 to 8) lies
            // outside root.
            tree.Set(V("name", "root", "lft", "1", "rgt", "6", "depth", "1"));
            tree.Set(V("name", "left", "lft", "2", "rgt", "3", "depth", "2"));
            tree.Set(V("name", "other", "lft", "7", "rgt", "8", "depth", "1"));
            tree.setFilter(new NameValueCollection()).sortBy("lft");
            var all = tree.treelist("", "parent", "lft,rgt,depth", "LRTREE");
            Assert.Equal(new[] { "root", "left", "other" }, all.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["name"]));
            // Passing root's id limits the result to rows whose lft falls inside root's bounds.
            var under = tree.treelist("1", "parent", "lft,rgt,depth", "LRTREE");
            Assert.Equal(new[] { "root", "left" }, under.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["name"]));
            var bare = new Entity("tree", "", "id", "id,name");
            Assert.Equal(3, bare.treelist("", "parent", "lft,rgt,depth", "LRTREE").Rows.Count);
            Assert.Equal("left", bare.setFilter(V("depth", "2")).treelist("", "parent", "lft,rgt,depth", "LRTREE").Rows[0]["name"]);
        }

        [Fact]
        public void DelAndDelByIdRemoveRows()
        {
            Assert.Equal(1, emp.DelById("1").Rows[0]["res"]);
            Assert.Equal(1, emp.Del(V("name", "Chen")).Rows[0]["res"]);
            // Del with no criteria returns null and removes nothing, as Ana still being listed
            // shows.
            Assert.Null(emp.Del(new NameValueCollection()));
            Assert.Equal("Ana", emp.GetList("NONE", new NameValueCollection()).Rows[0]["name"]);
            var byCode = new Entity("dept", "d", "code", "name");
            Assert.Equal("Lab", byCode.one("L").Rows[0]["name"]);
            Assert.Equal(1, byCode.DelById("L").Rows[0]["res"]);
        }

        [Fact]
        public void SetDbWorksOnTheGivenDatabase()
        {
            var other = new Entity("emp", "e", "id", "id,name");
            // After SetDB this entity uses its own database file. The empty result shows that it
            // no longer queries the shared file, which holds rows.
            other.SetDB("Mono.Data.Sqlite", "Data Source=" + db + "2");
            var ddl = other.GetDbCommand();
            ddl.CommandText = "create table emp (id integer primary key, name text)";
            other.Execute(ddl, false);
            Assert.Empty(other.GetList("NONE", new NameValueCollection()).Rows);
            other.GetDbConnection.Close();
            File.Delete(db + "2");
        }

        [Fact]
        public void EdmxEntityTypeReadsItsKey()
        {
            var xml = "<EntityType Name=\"emp\"><Key><PropertyRef Name=\"id\" /></Key><Property Name=\"id\" Type=\"int\" /></EntityType>";
            var t = (ormhelper.EntityType)new System.Xml.Serialization.XmlSerializer(typeof(ormhelper.EntityType)).Deserialize(new StringReader(xml));
            Assert.Equal("id", t.Key.Cast<ormhelper.EntityTypeKeyPropertyRef>().Single().Name);
        }

        [Fact]
        public void DataMapConvertsMergesAndHashes()
        {
            // Each "from=to" pair renames a key. The empty value under b comes out as null under
            // y, and a null source gives an empty map.
            var mapped = DataMap.ConvertMap(V("a", "1", "b", "", "c", "3"), "a=x;b=y;c=z");
            Assert.Equal("1", mapped["x"]);
            Assert.Null(mapped["y"]);
            Assert.Equal("3", mapped["z"]);
            Assert.Empty(DataMap.ConvertMap(null, "a=x"));
            var dest = V("x", "old", "k", "keep");
            // Merge overwrites keys that exist in both and keeps the other keys of the
            // destination.
            DataMap.Merge(dest, V("x", "new"));
            Assert.Equal("new", dest["x"]);
            Assert.Equal("keep", dest["k"]);
            // Each byte of the digest as three decimal digits.
            Assert.Equal("212029140217143000178004233128009152236248066126", DataMap.MD5Compute(""));
        }
    }
}
