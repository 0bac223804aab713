/*
 * Exercises ormlite entities on a fresh SQLite file. It creates three tables with raw DDL, inserts
 * and changes rows through Set, lists a filtered join, lists a tree from stored lft/rgt/depth
 * values, deletes by id and by field, and then loads an .edmx file with ormhelper. Each step
 * prints its rows.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using ormlite;

// ormlite on a SQLite file through Mono's Mono.Data.Sqlite provider, then ormhelper's load of an .edmx file.
class Program
{
    static void Print(string title, DataTable t)
    {
        Console.WriteLine("== " + title);
        foreach (DataRow r in t.Rows) Console.WriteLine("  " + string.Join(" | ", r.ItemArray));
    }

    static NameValueCollection Values(params string[] kv)
    {
        var c = new NameValueCollection();
        // Takes the arguments as key, value pairs; an odd count throws IndexOutOfRangeException on
        // the last key.
        for (int i = 0; i < kv.Length; i += 2) c[kv[i]] = kv[i + 1];
        return c;
    }

    static void Main(string[] args)
    {
        string db = args.Length > 0 ? args[0] : "orm.db";
        // Deleting the file first means each run starts from empty tables, so autoincrement ids
        // begin at 1.
        if (File.Exists(db)) File.Delete(db);
        DataBaseConnect.setCurrentConnect("Mono.Data.Sqlite", "Data Source=" + db);

        var dept = new Entity("dept", "d", "id", "name");
        var emp = new Entity("emp", "e", "id", "id,name,salary");
        var tree = new Entity("tree", "t", "id", "id,name,depth");
        var ddl = emp.GetDbCommand();
        ddl.CommandText = "create table dept (id integer primary key autoincrement, name text, code text);" +
            "create table emp (id integer primary key autoincrement, name text, dept_id integer, salary integer);" +
            "create table tree (id integer primary key autoincrement, name text, lft integer, rgt integer, depth integer);";
        emp.Execute(ddl, false);

        var it = dept.Set(Values("name", "Sales", "code", "S"));
        // The table Set returns is read for the new row's id, which the Sales employees get as
        // dept_id.
        string deptId = it.Rows[0]["id"].ToString();
        dept.Set(Values("name", "Lab", "code", "L"));
        emp.Set(Values("name", "Bora", "dept_id", deptId, "salary", "90"));
        emp.Set(Values("name", "Ana", "dept_id", deptId, "salary", "120"));
        // Lab was the second dept inserted into the fresh file, so its id is 2.
        var last = emp.Set(Values("name", "Chen", "dept_id", "2", "salary", "150"));
        Console.WriteLine("inserted emp id " + last.Rows[0]["id"]);
        // This call carries Chen's id along with the new salary.
        emp.Set(Values("id", last.Rows[0]["id"].ToString(), "salary", "155"));

        emp.addJoin(dept, new[] { "dept_id", "id" }, "LEFT").sortBy("name");
        Print("emp with salary > 100, joined to dept, sorted by name", emp.GetList("dept", Values("salary$1$AND$>", "100")));
        Print("one(1)", emp.one("1"));

        // The lft/rgt pairs nest: root spans 1–6 and holds left (2–3) and right (4–5), each at
        // depth 2.
        tree.Set(Values("name", "root", "lft", "1", "rgt", "6", "depth", "1"));
        tree.Set(Values("name", "left", "lft", "2", "rgt", "3", "depth", "2"));
        tree.Set(Values("name", "right", "lft", "4", "rgt", "5", "depth", "2"));
        tree.setFilter(new NameValueCollection()).sortBy("lft");
        Print("treelist", tree.treelist("", "parent", "lft,rgt,depth", "LRTREE"));

        // Id 1 is Bora, the first emp inserted.
        emp.DelById("1");
        emp.Del(Values("name", "Chen"));
        Print("emp after deletes", emp.GetList("NONE", new NameValueCollection()));

        // sample.edmx is looked for next to the program, not in the working folder.
        new ormhelper.OrmHelperClass().load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.edmx"));
        Console.WriteLine("ormhelper loaded sample.edmx");
    }
}
