/*
 * Compiles a project into a deployable package and can also run one compiled flow. The constructor
 * loads the build config from rootPath\build and then the project file that config names. Compile
 * fills the shared BinContainer with environment resources, keyed by Alias, and with every flow
 * compiled recursively from the project map. SerializeAsJson and SerializeAsBson call Compile and
 * then write that container to a versioned .dat file under deploy. AppSettigMake works from the
 * build config alone: it writes appsettings.json and copies the Plugins and data folders beside
 * the running assembly into the same version folder. Compile adds to the one container without
 * clearing it, so repeated runs overwrite entries that share a key.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using Zingy.app;
using Zingy.helpers;
using brarorio.jsonrpc.dsl.Core;
using brarorio.dsl.bin;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Caching.Memory;
using static Zingy.app.mnLogSetting;
using System.Reflection;

namespace brarorio.app.compile
{
    /// <summary>
    /// Представляет приложение для компиляции конфигурации
    /// </summary>
    public class CompileApp
    {
        // Информация о сборке
        mnAppBuildInfo mnAppBuild;
        
        // Информация о проекте
        mnProject _project;
        
        // Путь к корневой директории
        string _rootPath;
        
        // Контейнер компилированных данных
        BinContainer compileBinCotainer = new BinContainer();
        
        /// <summary>
        /// Получает контейнер компилированных данных
        /// </summary>
        public BinContainer binContainer { get { return compileBinCotainer; } }

        /// <summary>
        /// Получает путь к директории развертывания текущей версии
        /// </summary>
        public string DeployPath
        {
            get
            {
                // Example: rootPath "C:\proj" with version "1.2" gives "C:\proj\deploy\1.2"; paths
                // here are always joined with backslashes rather than Path.Combine.
                return _rootPath + @"\deploy\" + mnAppBuild.version.Version;
            }
        }

        /// <summary>
        /// Получает путь к файлу скомпилированных данных текущей версии
        /// </summary>
        public string DeployBinPath
        {
            get
            {
                // With project "shop.json" and version "1.2" this gives
                // "C:\proj\deploy\1.2\shop.1.2.dat", the same path the two serializers build on
                // their own, so a change to the naming must be made in all three places.
                return _rootPath + @"\deploy\" + mnAppBuild.version.Version + @"\"
                    + Path.GetFileNameWithoutExtension(mnAppBuild.ProjectName) + "." + mnAppBuild.version.Version + ".dat";
            }
        }

        /// <summary>
        /// Получает или задает флаг использования BSON
        /// </summary>
        public bool IsBson { get; set; } = false;

        /// <summary>
        /// Инициализирует новый экземпляр приложения компиляции
        /// </summary>
        /// <param name="rootPath">Путь к корневой директории</param>
        /// <param name="cfgFile">Файл конфигурации</param>
        public CompileApp(string rootPath, string cfgFile = "build.cfg")
        {
            // The build config must be read first, because its ProjectName gives the project
            // file's path; read or parse failures are not caught and escape the constructor.
            this._rootPath = rootPath;

            // Загружаем конфигурацию сборки
            mnAppBuild = JsonConvert.DeserializeObject<mnAppBuildInfo>(
                File.ReadAllText(
                    rootPath + @"\build\" + cfgFile
                )
            );

            // Загружаем информацию о проекте
            _project = JsonConvert.DeserializeObject<mnProject>(
                File.ReadAllText(
                    rootPath + @"\" + mnAppBuild.ProjectName
                )
            );
        }

        /// <summary>
        /// Получает строковое представление данных окружения
        /// </summary>
        /// <returns>JSON-строка с данными окружения</returns>
        public string EnvGet()
        {
            string ret = string.Empty;
            // Builds one JSON object of all environment resources keyed by Alias; a later resource
            // with the same alias replaces an earlier one.
            Dictionary<string, JToken> dict = new Dictionary<string, JToken>();

            // Обрабатываем каждый ресурс
            foreach (var e in this.mnAppBuild.Resources.Values)
            {
                // path and link are joined with no separator, so one of them must already carry
                // the backslash.
                var env = JObject.Parse(File.ReadAllText(e.path + e.link));
                string alias = (string)env["Alias"];

                // Table form is reshaped into single-property objects, e.g. table
                // [{name:"a",value:1},{name:"b",value:2}] becomes [{"a":1},{"b":2}].
                if (env.ContainsKey("table"))
                {
                    JArray btable = new JArray();
                    foreach (JToken ob in (JArray)env["table"])
                    {
                        JObject newItem = new JObject();
                        newItem.Add((string)ob["name"], ob["value"]);
                        btable.Add(newItem);
                    }

                    dict[alias] = btable;
                }
                else
                {
                    // Any other resource keeps all of its fields except Name and Alias, which only
                    // identify it.
                    env.Remove("Name");
                    env.Remove("Alias");
                    dict[alias] = env;
                }
            }

            // TypeNameHandling.Auto matches the settings used when the container is written.
            ret = JsonConvert.SerializeObject(dict, Formatting.Indented,
                new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto
                });

            return ret;
        }

        /// <summary>
        /// Компилирует конфигурацию
        /// </summary>
        public void Compile()
        {
            // Создаем директорию для сборки если её нет
            if (!Directory.Exists(_rootPath + @"\deploy"))
            {
                // Only deploy itself is created here; the version subfolder is created by
                // whichever method writes into it.
                Directory.CreateDirectory(_rootPath + @"\deploy");
            }

            // Загружаем окружение
            foreach (var e in this.mnAppBuild.Resources.Values)
            {
                // Unlike EnvGet, the full parsed object is stored, Name, Alias and any raw table
                // included.
                var env = JObject.Parse(File.ReadAllText(e.path + e.link));
                compileBinCotainer.Environment[(string)env["Alias"]] = env;
            }

            // Компилируем потоки
            foreach (var fs in this._project.ProjectMap.Values)
            {
                // BuildFlow walks each root's whole subtree, so nested flows are reached too.
                BuildFlow(fs);
            }
        }

        /// <summary>
        /// Запускает выполнение потока
        /// </summary>
        /// <param name="datagram">Входные данные</param>
        /// <param name="local">Локальных данных в методе</param>
        /// <param name="flowid">Идентификатор потока</param>
        /// <returns>Результат выполнения</returns>
        public string Run(JToken datagram, JToken local, string flowid)
        {
            // Настройка логгера
            using var loggerFactory = LoggerFactory.Create(builder =>
            {
                // The factory is disposed when Run returns, so the logger handed to the flow is
                // meant for this single execution only.
                builder
                    .AddFilter("Microsoft", LogLevel.Warning)
                    .AddFilter("System", LogLevel.Warning)
                    .AddFilter("SampleApp.Program", LogLevel.Debug)
                    .AddConsole();
            });

            // A fresh data context per call keeps Local, Output and error state from leaking
            // between runs.
            DSLDataContext dc = new DSLDataContext();

            // Pooling is re-initialised on each Run, before the flow is looked up.
            binContainer.InitPooling();

            try
            {
                // An unknown flowid throws here and is turned into the error string below rather
                // than propagating.
                var flow = binContainer.FlowSet[flowid];  
                dc.FlowID = flowid;
                dc.ProcessID = flowid;
                flow.ProcessId = flowid;
                // local and datagram must be JSON objects; any other token kind fails the cast and
                // also ends in the error string. Environment and Output are passed back from the
                // context itself.
                dc.SetData((JObject)local, dc.Environment, (JObject)datagram, dc.Output);
                // The cache lives only for this call and is disposed on return.
                using var cache = new MemoryCache(new MemoryCacheOptions());
                dc.Cache = cache;
                flow.binContainer = binContainer;
                flow.SetLogger(loggerFactory.CreateLogger("Мангуст run"));
                flow.Execute(dc);                
                // The result returned is the Local data after execution, not Output.
                return dc.Local.ToString();
            }
            catch (Exception ex)
            {
                // Failures come back as an ordinary string starting with "Error ", so callers can
                // tell them from a result only by that prefix; the context's MessageError adds
                // detail the exception may lack.
                return $"Error {ex.Message} => {dc.MessageError} ";
            }
        }

        /// <summary>
        /// Выбирает метод сериализации и выполняет компиляцию
        /// </summary>
        public void SerializeAndCompile()
        {
            // Both branches compile first, so callers need not call Compile themselves; IsBson is
            // false by default, so JSON is the default.
            if (IsBson)
                SerializeAsBson();
            else
                SerializeAsJson();
        }

        /// <summary>
        /// Сериализует данные в формат JSON и выполняет компиляцию
        /// </summary>
        public void SerializeAsJson()
        {
            // Compile runs before the version folder is ensured, so a compile failure leaves no
            // new version folder behind.
            this.Compile();

            if (!Directory.Exists(_rootPath + @"\deploy\" + mnAppBuild.version.Version))
            {
                Directory.CreateDirectory(_rootPath + @"\deploy\" + mnAppBuild.version.Version);
            }

            // Создаем файл данных
            using (StreamWriter sw = File.CreateText(
                this._rootPath + @"\deploy\"
                + this.mnAppBuild.version.Version + @"\"
                + Path.GetFileNameWithoutExtension(mnAppBuild.ProjectName) + "." + this.mnAppBuild.version.Version + ".dat"))
            {
                // TypeNameHandling.Auto emits $type only where a runtime type differs from the
                // declared one; a reader must use matching settings to restore those flow types.
                var json = JsonConvert.SerializeObject(
                    this.compileBinCotainer, Formatting.Indented,
                    new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                sw.Write(json);
                sw.Flush();
            }
        }

        /// <summary>
        /// Сериализует данные в формат BSON и выполняет компиляцию
        /// </summary>
        public void SerializeAsBson()
        {
            // bson
            this.Compile();

            if (!Directory.Exists(_rootPath + @"\deploy\" + mnAppBuild.version.Version))
            {
                Directory.CreateDirectory(_rootPath + @"\deploy\" + mnAppBuild.version.Version);
            }

            // Create a new file     
            using (StreamWriter sw = File.CreateText(
                this._rootPath + @"\deploy\"
                + this.mnAppBuild.version.Version + @"\"
                + Path.GetFileNameWithoutExtension(mnAppBuild.ProjectName) + "." + this.mnAppBuild.version.Version + ".dat"))
            {
                // The BSON is built in memory and then stored as Base64 text, so the .dat file
                // stays a text file whichever format is chosen.
                MemoryStream ms = new MemoryStream();
                using (BsonDataWriter writer = new BsonDataWriter(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.TypeNameHandling = TypeNameHandling.Auto;
                    serializer.Serialize(writer, this.compileBinCotainer);
                }
                // ToArray still returns the bytes even though disposing the writer has closed the
                // MemoryStream.
                string json = Convert.ToBase64String(ms.ToArray());

                sw.Write(json);
                sw.Flush();
            }
        }

        /// <summary>
        /// Бинарная сериализация (не выполняет действий)
        /// </summary>
        public void SerializeAsBin()
        {

        }

        /// <summary>
        /// Компилирует поток и его подчиненные элементы
        /// </summary>
        /// <param name="fs">Структура файла</param>
        private void BuildFlow(mnFileStruct fs)
        {
            // The range test relies on the enum's declared order from Gate to CRON; nodes outside
            // it are not compiled, but their children are still visited.
            if (fs.FileType >= mnFileType.Gate && fs.FileType <= mnFileType.CRON)
            {
                CompileFlow compileFlow = new CompileFlow();
                var flow = compileFlow.Compile(fs);

                // Flows are keyed by their id, so two files that compile to the same id leave only
                // the last one visited.
                this.compileBinCotainer.FlowSet[flow.id] = flow;
            }

            foreach (var s in fs.nodes.Values)
            {
                BuildFlow(s);
            }
        }

        /// <summary>
        /// Получает контейнер скомпилированных данных
        /// </summary>
        public BinContainer Bin
        {
            get
            {
                return this.compileBinCotainer;
            }
        }

        /// <summary>
        /// Создает настройки приложения
        /// </summary>
        public void AppSettigMake()
        {
            // Needs only the build config and a flow file per entry in Flows; it does not depend
            // on Compile having run.
            var appsettigs = new ZingySrv.GlobalSetting
            {
                Serilog = SerilogCreate(),
                MetricsOptions = MonitoringBaseCreate(),
                AppSetting = AppSettingCreate()
            };


            if (!Directory.Exists(_rootPath + @"\deploy\" + mnAppBuild.version.Version))
            {
                Directory.CreateDirectory(_rootPath + @"\deploy\" + mnAppBuild.version.Version);
            }

            // Create a new file     
            using (StreamWriter sw = File.CreateText(_rootPath + @"\deploy\" + mnAppBuild.version.Version + @"\appsettings.json"))
            {
                var json = JsonConvert.SerializeObject(appsettigs, Formatting.Indented);
                sw.Write(json ?? "");
                sw.Flush();
            }

            // Plugins and data are taken from beside the compiler's own assembly, so both folders
            // must ship with it.
            var dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            var source = new DirectoryInfo(Path.Combine(dir, "Plugins"));
            source.CopyTo(Path.Combine(_rootPath + @"\deploy\" + mnAppBuild.version.Version, "Plugins"), true);

            source = new DirectoryInfo(Path.Combine(dir, "data"));
            source.CopyTo(Path.Combine(_rootPath + @"\deploy\" + mnAppBuild.version.Version, "data"), true);
        }

        /// <summary>
        /// Создает настройки приложения
        /// </summary>
        private ZingySrv.AppSetting AppSettingCreate()
        {
            // The Gates and Services lists start empty and are filled by the loop below.
            var appsetting = new ZingySrv.AppSetting
            {
                SolutionName = Path.GetFileNameWithoutExtension(mnAppBuild.ProjectName) ?? "",
                Version = mnAppBuild.version.Version ?? "",
                Description = mnAppBuild.Description ?? "",
                Settings = SettingsCreate(),
                Gates = GatesCreate(),
                Services = ServicesCreate()
            };
            
            foreach (var flowkey in this.mnAppBuild.Flows.Keys)
            {
                var flowsets = this.mnAppBuild.Flows[flowkey];
                // Unlike resources, flow files are joined with an explicit backslash between path
                // and link.
                var flowschem = JsonConvert.DeserializeObject<flowWrapper>(
                    File.ReadAllText(flowsets.path + @"\" +
                    flowsets.link));

                // Only Gate entries become gates; every other file type becomes a service.
                if (flowsets.FileType == mnFileType.Gate)
                {
                    var gate = new ZingySrv.Gate
                    {
                        id = flowschem.uid,
                        description = flowschem.properties["description"],
                        name = flowschem.properties["name"],
                        enabled = true.ToString(),
                        urlbin = ""
                    };
                    appsetting.Gates.Gate.Add(gate);
                }
                else
                {
                    // type is "cron" for CRON files and "service" otherwise; int.Parse throws when
                    // ThreadCount is not an integer string, which aborts the whole appsettings
                    // build.
                    var service = new ZingySrv.Service
                    {
                        id = flowschem.uid,
                        description = flowschem.properties["description"],
                        name = flowschem.properties["name"],
                        type = flowsets.FileType == mnFileType.CRON ? "cron" : "service",
                        cron = flowschem.properties["Cron"],
                        every = true.ToString(),
                        poolsize = int.Parse(flowschem.properties["ThreadCount"]),
                        enabled = true
                    };
                    appsetting.Services.Service.Add(service);
                }
            }

            return appsetting;
        }

        /// <summary>
        /// Создает секцию настроек
        /// </summary>
        private ZingySrv.Settings SettingsCreate()
        {
            var settings = new ZingySrv.Settings
            {
                server = new ZingySrv.Server
                {
                    identityprovider = new ZingySrv.Identityprovider()
                }
            };
            settings.server.admin = new ZingySrv.Admin { password = "" };
            // Matches the .dat name the serializers write, e.g. "./shop.1.2.dat", as a path
            // relative to the version folder.
            settings.server.bindata = "./" + Path.GetFileNameWithoutExtension(mnAppBuild.ProjectName) + "." + mnAppBuild.version.Version + ".dat";
            settings.server.path = "./server";
            settings.server.identityPath = "./server/authorization";
            settings.server.poolsize = "100";

            settings.issuer = mnAppBuild.Issuer;
            settings.audience = mnAppBuild.Audience;
            settings.subject = mnAppBuild.Subject;
            settings.secureKey = mnAppBuild.SecureKey;
            settings.lifeTime = mnAppBuild.lifeTime;
            // The build config's enable flag becomes the identity provider's default setting.
            settings.server.identityprovider.@default = mnAppBuild.identityprovider.enable;
            settings.server.identityprovider.provider = mnAppBuild.identityprovider.provider;
            settings.server.identityprovider.connectionString = mnAppBuild.identityprovider.connectionString;

            return settings;
        }

        /// <summary>
        /// Создает секцию шлюзов
        /// </summary>
        private ZingySrv.Gates GatesCreate()
        {
            var gates = new ZingySrv.Gates
            {
                Gate = new List<ZingySrv.Gate>()
            };

            return gates;
        }

        /// <summary>
        /// Создает секцию сервисов
        /// </summary>
        private ZingySrv.Services ServicesCreate()
        {
            var services = new ZingySrv.Services
            {
                Service = new List<ZingySrv.Service>()
            };

            return services;
        }

        /// <summary>
        /// Создает настройки Serilog
        /// </summary>
        private JObject SerilogCreate()
        {
            // Settings always come from the async variant, which wraps every sink in one Async
            // entry.
            return SerilogCreateAsync();

        }

        /// <summary>
        /// Создает настройки Serilog с синхронными приемниками
        /// </summary>
        private JObject SerilogCreateSync()
        {
            // The synchronous shape puts each sink straight into WriteTo, and file sinks always
            // roll daily.
            dynamic jsonCfg = new JObject();
            jsonCfg.Using = new JArray();
            jsonCfg.MinimumLevel = this.mnAppBuild.MinimumLevel;
            jsonCfg.WriteTo = new JArray();

            foreach (string k in this.mnAppBuild.UsingConsumers.Keys)
            {
                ((JArray)jsonCfg.Using).Add("Serilog.Sinks." + UppercaseFirst(k));
                dynamic pack = new JObject();
                pack.Name = UppercaseFirst(k);
                dynamic args = new JObject();

                if (k.Equals("file"))
                {
                    pack.Args = args;
                    // path
                    args.path = this.mnAppBuild.UsingConsumers[k].path;
                    args.rollingInterval = "Day";
                }

                if (k.Equals("graylog"))
                {
                    var arg = new Uri(this.mnAppBuild.UsingConsumers[k].path);
                    pack.Args = args;
                    args.hostnameOrAddress = arg.Host;
                    args.port = arg.Port;
                    args.transportType = UppercaseFirst(arg.Scheme);

                }

                ((JArray)jsonCfg.WriteTo).Add(pack);
            }

            return jsonCfg;
        }

        /// <summary>
        /// Создает настройки Serilog с асинхронным приемником
        /// </summary>
        private JObject SerilogCreateAsync()
        {
            dynamic jsonCfg = new JObject();
            jsonCfg.Using = new JArray();
            jsonCfg.MinimumLevel = this.mnAppBuild.MinimumLevel;
            jsonCfg.WriteTo = new JArray();

            // Output shape:
            // {"Using":[...],"MinimumLevel":...,"WriteTo":[{"Name":"Async","Args":{"configure":[sinks]}}]}.
            dynamic jsonCfgAsync = new JObject();
            jsonCfgAsync.Name = "Async";
            jsonCfgAsync.Args = new JObject();
            jsonCfgAsync.Args.configure = new JArray();

            foreach (string k in this.mnAppBuild.UsingConsumers.Keys)
            {
                ((JArray)jsonCfg.Using).Add("Serilog.Sinks." + UppercaseFirst(k));
                dynamic pack = new JObject();
                pack.Name = UppercaseFirst(k);
                dynamic args = new JObject();

                // Keys are compared case-sensitively; a key other than "file" or "graylog" still
                // gets a Using entry and a Name, but no Args.
                if (k.Equals("file"))
                {
                    pack.Args = args;
                    // path
                    args.path = this.mnAppBuild.UsingConsumers[k].path;
                    // Without logSetting the rolling interval is written as null.
                    args.rollingInterval = this.mnAppBuild.UsingConsumers[k]?.logSetting?.rollingInterval;
                    // A retained file limit is emitted only when reCycled is true; a missing
                    // logSetting counts as false.
                    if (this.mnAppBuild.UsingConsumers[k]?.logSetting?.reCycled ?? false)
                        args.retainedFileCountLimit = this.mnAppBuild.UsingConsumers[k]?.logSetting.retainedFileCountLimit;
                }

                if (k.Equals("graylog"))
                {
                    var arg = new Uri(this.mnAppBuild.UsingConsumers[k].path);
                    pack.Args = args;
                    args.hostnameOrAddress = arg.Host;
                    args.port = arg.Port;
                    args.transportType = UppercaseFirst(arg.Scheme);

                }

                ((JArray)jsonCfgAsync.Args.configure).Add(pack);
            }

            ((JArray)jsonCfg.WriteTo).Add(jsonCfgAsync);

            return jsonCfg;
        }

        /// <summary>
        /// Создает настройки мониторинга
        /// </summary>
        private JObject MonitoringBaseCreate()
        {
            dynamic jsonCfg = new JObject();
            jsonCfg.Enabled = this.mnAppBuild.Monitoring.On;
            jsonCfg.FormatMetrics = this.mnAppBuild.Monitoring.FormatMetrics;
            // Reporting is on only when monitoring is on and Reports is not exactly "NONE"
            // (case-sensitive); a null Reports with monitoring on throws.
            if (this.mnAppBuild.Monitoring.On && !this.mnAppBuild.Monitoring.Reports.Equals("NONE"))
            {
                jsonCfg.ReportingEnabled = true;
                jsonCfg.Reporting = MonitoringSelectTarget();
            }
            else
                jsonCfg.ReportingEnabled = false;

            return jsonCfg;
        }

        /// <summary>
        /// Создает настройки целевой системы мониторинга
        /// </summary>
        private JObject MonitoringSelectTarget()
        {
            dynamic target = new JObject();
            target.Target = this.mnAppBuild.Monitoring.Reports;
            target.Flushinterval = this.mnAppBuild.Monitoring.Flushinterval;
            target.Timeout = this.mnAppBuild.Monitoring.Timeout;
            // Settings must serialize to a JSON object, or FromObject throws.
            target.Settings = JObject.FromObject(this.mnAppBuild.Monitoring.Settings);


            return target;
        }

        /// <summary>
        /// Преобразует первый символ строки в верхний регистр
        /// </summary>
        /// <param name="s">Исходная строка</param>
        /// <returns>Строка с заглавной первой буквой</returns>
        private string UppercaseFirst(string s)
        {
            // Null or empty input gives an empty string, so the sink name would lose its suffix.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            char[] a = s.ToCharArray();
            // Only the first character changes: "file" becomes "File" and "udp" becomes "Udp";
            // char.ToUpper uses the current culture.
            a[0] = char.ToUpper(a[0]);
            return new string(a);
        }
    }
}
