/*
 * Bridges the project file and OpenAPI in both directions. MakeOpenApiSwagger loads a project,
 * picks one gate and reads each endpoint's flow file for its name, description and scheme. It then
 * emits an OpenAPI 3.0 JSON document in which every endpoint is a POST operation wrapped in a
 * JSON-RPC 2.0 request and response envelope. GenerateInterface goes the other way: it parses an
 * OpenAPI text, hands each path and operation to mnProjectUtil.MakeEndpoint, which adds missing
 * endpoint nodes and flow files, and then saves the project. Both methods need the gate id to be a
 * key of the project's ProjectMap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Any;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.OpenApi;
using Microsoft.OpenApi.Readers;
using Microsoft.OpenApi.Extensions;
using Microsoft.OpenApi.Validations;
using System.Linq;
using Zingy.app;
using Zingy.helpers;

namespace brarorio.app.compile
{
    public static class openApiUtil
    {
        private static flowWrapper FlowLoad(mnFileStruct fl)
        {
            // Reads the flow file located by the node's path and link and returns it deserialized;
            // callers rely on the name and description properties, and for endpoints on schemeType
            // and scheme, which MakeFlow writes.
            var fw = JsonConvert.DeserializeObject<flowWrapper>(File.ReadAllText(fl.path + "/" + fl.link));
            return fw;
        }

        /// <summary>
        /// Builds the info block from the gate's own flow file, putting its name after a JSON-RPC
        /// API prefix; for example, the name Orders gives the title "JSON-RPC API: Orders".
        /// </summary>
        private static JToken InfoAdd(mnFileStruct gate)
        {
            JObject info = new JObject();
            flowWrapper fw = FlowLoad(gate);
            string? projname = fw.properties["name"];
            string? projdesc = fw.properties["description"];
            info.Add("title", new JValue($"JSON-RPC API: {projname}"));
            info.Add("description", new JValue(projdesc));
            info.Add("version", new JValue("1.0.0"));

            return info;
        }

        /// <summary>
        /// Collects an endpoint flow's properties into an anonymous object. MakeOpenApiSwagger
        /// reads it through dynamic, so the member names name, description and schema must match
        /// the accesses there, or the lookup fails at run time. A missing httpmethod falls back to
        /// POST.
        /// </summary>
        private static object PathInfo(mnFileStruct ep)
        {
            flowWrapper fw = FlowLoad(ep);
            string? name = fw.properties["name"];
            string? desc = fw.properties["description"];
            string? httpmeth = fw.properties.TryGetValue("httpmethod", out var hm)? hm: "POST";
            string? schemeType = fw.properties["schemeType"];
            string? scheme = fw.properties["scheme"];

            var pathInfo = new { name, description = desc, httpmeth, schemeType, schema = scheme };

            return pathInfo;
        }

        /// <summary>
        /// Builds the OpenAPI text for one gate. path is the project file and gateid a key of its
        /// ProjectMap; a null path is read as an empty string.
        /// </summary>
        public static string MakeOpenApiSwagger(string? path, string gateid)
        {

            OpenApiDocument doc = new OpenApiDocument();

            mnProject project_app = JsonConvert.DeserializeObject<mnProject>(File.ReadAllText(path ?? ""));

            // An unknown gate stops the run with an exception before any flow file is read.
            if (!project_app.ProjectMap.ContainsKey(gateid)) { throw new Exception("Не найден шлюз!!!"); }

            mnFileStruct gate = project_app.ProjectMap[gateid];
            // The title and description come from InfoAdd, while the version shown in the document
            // is fixed at v1.
            JObject infoExt = (JObject)InfoAdd(gate);

            doc.Info = new OpenApiInfo
            {
                Title = infoExt["title"].ToString(),
                Description = infoExt["description"].ToString(),
                Version = "v1"
            };

            // Конвертер схем
            var converter = new JsonSchemaToOpenApiConverter();

            // Paths start empty and gain one entry for each gate node in the loop below.
            doc.Paths = new OpenApiPaths();

           
            // Each node of the gate is read as an endpoint flow and registered under POST only,
            // whatever httpmethod its flow holds.
            foreach(var endp in gate.nodes.Values)
            {
                // Declared dynamic because PathInfo returns an anonymous object typed as object.
                dynamic path_info = PathInfo(endp);

                // The request body is a JSON-RPC 2.0 object that must carry jsonrpc, id and
                // method; params is optional, and its schema depends on the flow's scheme.
                var pathItem = new OpenApiPathItem
                {
                    Operations = new Dictionary<OperationType, OpenApiOperation>
                    {
                        [OperationType.Post] = new OpenApiOperation
                        {
                            Summary = $"JSON-RPC endpoint {path_info.name}",
                            Description = $"JSON-RPC endpoint {path_info.description}.",
                            OperationId = $"{path_info.name}",
                            // Параметры
                            Parameters = new List<OpenApiParameter>(),

                            // Тело запроса - JSON-RPC 2.0 объект
                            RequestBody = new OpenApiRequestBody
                            {
                                Description = path_info.description,
                                Content = new Dictionary<string, OpenApiMediaType>
                                {
                                    ["application/json"] = new OpenApiMediaType
                                    {
                                        Schema = new OpenApiSchema
                                        {
                                            Type = "object",
                                            // JSON-RPC 2.0 стандартные поля
                                            Properties = new Dictionary<string, OpenApiSchema>
                                            {
                                                ["jsonrpc"] = new OpenApiSchema
                                                {
                                                    Type = "string",
                                                    Default = new OpenApiString("2.0"),
                                                    Description = "Версия JSON-RPC протокола"
                                                },
                                                ["id"] = new OpenApiSchema
                                                {
                                                    Type = "string",
                                                    Description = "Уникальный идентификатор запроса GUID"
                                                },
                                                ["method"] = new OpenApiSchema
                                                {
                                                    Type = "string",
                                                    Description = "Имя удалённой процедуры"
                                                },
                                                ["params"] = ((string.IsNullOrEmpty(path_info.schema)) ? new OpenApiSchema 
                                                { 
                                                    OneOf = new List<OpenApiSchema>
                                                    {
                                                        new OpenApiSchema
                                                        {
                                                            // This generic params form, either an array of
                                                            // positional arguments or an object of named ones,
                                                            // is chosen when the scheme is null or empty, as
                                                            // MakeFlow writes it. Otherwise the scheme text goes
                                                            // through ParseOrEmpty and the converter, so text
                                                            // that does not parse as a JSON object yields the
                                                            // conversion of an empty object.
                                                            Type = "array",
                                                            Items = new OpenApiSchema(),
                                                            Description = "Позиционные аргументы"
                                                        },
                                                        new OpenApiSchema
                                                        {
                                                            Type = "object",
                                                            AdditionalProperties = new OpenApiSchema(),
                                                            Description = "Именованные аргументы"
                                                        }
                                                    } 
                                                }: converter.Convert(ParseOrEmpty((string)path_info.schema)))
                                            },
                                            Required = new HashSet<string> { "jsonrpc", "id", "method" }
                                        }
                                    }
                                },
                                Required = true
                            },

                            // Ответы
                            Responses = new OpenApiResponses
                            {
                                ["200"] = new OpenApiResponse
                                {
                                    Description = "Successful response",
                                    Content = new Dictionary<string, OpenApiMediaType>
                                    {
                                        ["application/json"] = new OpenApiMediaType
                                        {
                                            Schema = new OpenApiSchema
                                            {
                                                Type = "object",
                                                Properties = new Dictionary<string, OpenApiSchema>
                                                {
                                                    ["jsonrpc"] = new OpenApiSchema
                                                    {
                                                        Type = "string",
                                                        Default = new OpenApiString("2.0")
                                                    },
                                                    ["result"] = new OpenApiSchema
                                                    {
                                                        Description = "Результат выполнения метода"
                                                    },
                                                    ["error"] = new OpenApiSchema
                                                    {
                                                        Type = "object",
                                                        Properties = new Dictionary<string, OpenApiSchema>
                                                        {
                                                            ["code"] = new OpenApiSchema
                                                            {
                                                                OneOf = new List<OpenApiSchema>
                                                                {
                                                                    new OpenApiSchema
                                                                    {
                                                                        // The error code may be a 32-bit integer or a string
                                                                        // of at most six characters.
                                                                        Type = "integer",
                                                                        Format = "int32"

                                                                    },
                                                                    new OpenApiSchema
                                                                    {
                                                                        Type = "string",
                                                                        MaxLength = 6

                                                                    }
                                                                }

                                                            },
                                                            ["message"] = new OpenApiSchema
                                                            {
                                                                Type = "string"
                                                            },
                                                            ["data"] = new OpenApiSchema
                                                            {
                                                                OneOf = new List<OpenApiSchema>
                                                                {
                                                                    new OpenApiSchema
                                                                    {
                                                                        // Error data reuses the same array-or-object shape
                                                                        // as the generic params schema.
                                                                        Type = "array",
                                                                        Items = new OpenApiSchema(),
                                                                        Description = "Позиционные аргументы"
                                                                    },
                                                                    new OpenApiSchema
                                                                    {
                                                                        Type = "object",
                                                                        AdditionalProperties = new OpenApiSchema(),
                                                                        Description = "Именованные аргументы"
                                                                    }
                                                                }
                                                            }
                                                        },
                                                        Description = "Информация об ошибке"
                                                    },
                                                    ["id"] = new OpenApiSchema
                                                    {
                                                        Type = "string"
                                                    }
                                                },
                                                Required = new HashSet<string> { "jsonrpc", "id" }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };

                // Each endpoint is keyed by a slash plus its flow name; OpenApiPaths is a
                // dictionary, so two endpoints with the same name make Add throw.
                doc.Paths.Add($"/{path_info.name}", pathItem);

            }


            // The finished document is serialized to OpenAPI 3.0 JSON and returned as a string;
            // nothing is written to disk.
            string result = doc.SerializeAsJson(OpenApiSpecVersion.OpenApi3_0);

            return result;
        }

        /// <summary>
        /// For every operation of an OpenAPI document given as text, adds endpoint nodes and flow
        /// files to a gate, then rewrites the project file at path.
        /// </summary>
        public static void GenerateInterface(string path, string gateid, string openapischema)
        {

            StringBuilder sb = new StringBuilder();
            mnProjectUtil mpu = new mnProjectUtil();
            // GetProject throws on a missing or unreadable project file, so nothing is created in
            // that case.
            mnProject project_app = mpu.GetProject(path);

            // The gate check comes before parsing, so a wrong id fails without reading the OpenAPI
            // text.
            if (!project_app.ProjectMap.ContainsKey(gateid)) { throw new Exception("Не найден шлюз!!!"); }

            mnFileStruct gate = project_app.ProjectMap[gateid];

            // A document the reader could not parse stops the run before any flow file is written;
            // the validator's rule errors do not.
            var apiSchema = new OpenApiStringReader().Read(openapischema, out var diagnostic);
            // Validator rule errors are told apart by their OpenApiValidatorError type, and only
            // the first remaining error's message is reported.
            var readError = diagnostic.Errors.FirstOrDefault(e => !(e is OpenApiValidatorError));
            if (readError != null) { throw new Exception("Ошибка в описании OpenAPI: " + readError.Message); }


            // Paths and operations are taken in the order the reader returns them, and each pair
            // yields at most one new endpoint.
            foreach (var pathKey in apiSchema.Paths.Keys)
            {
                var pathItem = apiSchema.Paths[pathKey];

                foreach (var operation in pathItem.Operations)
                {
                    sb.AppendLine($"{operation.Key.ToString().ToUpper()}_{pathKey.Replace("/", "_")}");
                    // operation.Key is an OperationType, so ToString followed by ToUpper gives,
                    // for example, GET; for the path /orders/{id} the link becomes
                    // GET__orders_{id}.mnep. Running this twice on the same document adds nothing
                    // new, because MakeEndpoint finds the link already present.
                    mpu.MakeEndpoint(gate, pathKey, operation.Key.ToString().ToUpper(), operation.Value);
                }

            }

            // The project is saved once, after the loop, even when no endpoint was added; a throw
            // inside the loop leaves any flow files already written but the project file
            // unchanged.
            mpu.SaveProject(project_app);

        }

        /// <summary>
        /// Returns the parsed object, or an empty JObject when parsing throws for any reason, such
        /// as malformed text or JSON whose top level is not an object.
        /// </summary>
        internal static JObject ParseOrEmpty(string json)
        {
            try { 
                return JObject.Parse(json);
            } catch { 
                return new JObject(); }
        }
    }
}
