/*
 * Builds Microsoft.OpenApi IOpenApiAny values from JSON text or from Newtonsoft tokens.
 * CreateFromJson parses text only when it contains a brace or bracket and otherwise wraps it as a
 * string. CreateFromJToken then maps each token kind to the matching OpenApi type and recurses
 * through objects and arrays.
 */
using Microsoft.OpenApi.Any;
using Microsoft.OpenApi.Models;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Linq;

namespace brarorio.app.compile
{
    public static class OpenApiAnyFactory
    {
        public static IOpenApiAny CreateFromJson(string json)
        {
            // Null, empty or whitespace-only text throws ArgumentNullException.
            if (String.IsNullOrWhiteSpace(json))
                throw new ArgumentNullException(nameof(json));

            JToken token = null;

            try
            {
                // Text such as "42" or "true" has no brace or bracket, so it becomes the string
                // value "42" or "true", not a number or boolean.
                if (json.Contains("{") || json.Contains("["))
                {
                    // Dates stay strings, as JSON has no date type.
                    token = JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                }
                else
                    token = new JValue(json);

                return CreateFromJToken(token);
            }
            catch (JsonException ex)
            {
                // Parse errors are rethrown as ArgumentException, with the JsonException kept as
                // the inner exception.
                throw new ArgumentException("Invalid JSON", nameof(json), ex);
            }
        }

        public static IOpenApiAny CreateFromJToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.String:
                    return new OpenApiString(token.Value<string>());

                case JTokenType.Integer:
                    // Integers outside the Int32 range become OpenApiLong.
                    long number = token.Value<long>();
                    // 7 gives OpenApiInteger(7); 3000000000 is past int.MaxValue (2147483647), so
                    // it gives OpenApiLong.
                    return number >= int.MinValue && number <= int.MaxValue ? new OpenApiInteger((int)number) : (IOpenApiAny)new OpenApiLong(number);

                case JTokenType.Float:
                    return new OpenApiDouble(token.Value<double>());

                case JTokenType.Boolean:
                    return new OpenApiBoolean(token.Value<bool>());

                case JTokenType.Null:
                    return new OpenApiNull();

                case JTokenType.Object:
                    return CreateOpenApiObject(token as JObject);

                case JTokenType.Array:
                    return CreateOpenApiArray(token as JArray);

                default:
                    // Token kinds not listed, such as Date, Bytes or Comment, throw
                    // NotSupportedException.
                    throw new NotSupportedException($"JToken type {token.Type} is not supported");
            }
        }

        private static OpenApiObject CreateOpenApiObject(JObject jObject)
        {
            var openApiObject = new OpenApiObject();

            foreach (var property in jObject.Properties())
            {
                // Property names are copied unchanged, and each value is converted recursively.
                openApiObject[property.Name] = CreateFromJToken(property.Value);
            }

            return openApiObject;
        }

        private static OpenApiArray CreateOpenApiArray(JArray jArray)
        {
            var openApiArray = new OpenApiArray();

            foreach (var item in jArray)
            {
                openApiArray.Add(CreateFromJToken(item));
            }

            return openApiArray;
        }
        public static IOpenApiAny CreateFromObject(object value)
        {
            return null;
        }
    }
}
