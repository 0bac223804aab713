/*
 * Converts a JSON Schema held as a Newtonsoft JObject into a Microsoft.OpenApi OpenApiSchema, one
 * keyword at a time. It recurses into properties, items, object-valued additionalProperties and
 * the allOf, anyOf and oneOf lists. A $ref ends the conversion of its schema with a reference
 * whose id is the last path segment. Enum and example values are rebuilt through
 * OpenApiAnyFactory.CreateFromJson, which works from their text form.
 */
using System;
using System.Collections.Generic;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Linq;
using Microsoft.OpenApi.Any;
using System.Linq;

namespace brarorio.app.compile
{
    public class JsonSchemaToOpenApiConverter
    {
        public OpenApiSchema Convert(JObject jsonSchema)
        {
            return ConvertJsonSchemaToOpenApiSchema(jsonSchema);
        }

        private OpenApiSchema ConvertJsonSchemaToOpenApiSchema(JToken schemaToken)
        {
            // A missing or JSON-null subschema gives a schema that has no type and only Nullable
            // set.
            if (schemaToken == null || schemaToken.Type == JTokenType.Null)
            {
                return new OpenApiSchema { Nullable = true };
            }

            var schema = new OpenApiSchema();

            if (schemaToken["type"] != null)
            {
                string type = schemaToken["type"].ToString();
                // Lower-cased, so "String" becomes "string".
                schema.Type = type.ToLower();
            }

            // Returns at once, so any keywords beside $ref are dropped, but a type read above is
            // kept: {"type":"object","$ref":"#/definitions/A"} gives a reference to A with type
            // "object".
            if (schemaToken["$ref"] != null)
            {
                schema.Reference = new OpenApiReference { Id = ConvertReferencePath(schemaToken["$ref"].ToString()), Type = ReferenceType.Schema };
                return schema;
            }

            if (schemaToken["properties"] != null)
            {
                schema.Properties = new Dictionary<string, OpenApiSchema>();
                // The cast throws InvalidCastException unless properties is a JSON object.
                foreach (var property in (JObject)schemaToken["properties"])
                {
                    schema.Properties[property.Key] = ConvertJsonSchemaToOpenApiSchema(property.Value);
                }
            }

            if (schemaToken["required"] != null)
            {
                schema.Required = new HashSet<string>();
                foreach (var requiredProperty in schemaToken["required"])
                {
                    schema.Required.Add(requiredProperty.ToString());
                }
            }

            if (schemaToken["items"] != null)
            {
                schema.Items = ConvertJsonSchemaToOpenApiSchema(schemaToken["items"]);
            }

            if (schemaToken["additionalProperties"] != null)
            {
                // true or false sets AdditionalPropertiesAllowed; any other value is read as a
                // schema for the extra properties.
                if (schemaToken["additionalProperties"].Type == JTokenType.Boolean)
                {
                    schema.AdditionalPropertiesAllowed = schemaToken["additionalProperties"].Value<bool>();
                }
                else
                {
                    schema.AdditionalProperties = ConvertJsonSchemaToOpenApiSchema(schemaToken["additionalProperties"]);
                }
            }

            if (schemaToken["enum"] != null)
            {
                schema.Enum = new List<IOpenApiAny>();
                foreach (var item in schemaToken["enum"])
                {
                    // Each value goes through its text form, so the number 5 becomes the text "5",
                    // which has no brace or bracket and so is wrapped as a string.
                    schema.Enum.Add(OpenApiAnyFactory.CreateFromJson(item.ToString()));
                }
            }

            if (schemaToken["description"] != null)
            {
                schema.Description = schemaToken["description"].ToString();
            }

            if (schemaToken["format"] != null)
            {
                schema.Format = schemaToken["format"].ToString();
            }

            if (schemaToken["example"] != null)
            {
                schema.Example = OpenApiAnyFactory.CreateFromJson(schemaToken["example"].ToString());
            }

            if (schemaToken["nullable"] != null)
            {
                schema.Nullable = schemaToken["nullable"].Value<bool>();
            }

            if (schemaToken["minimum"] != null)
            {
                // Read as decimal; Value<decimal> throws when the token cannot be converted.
                schema.Minimum = schemaToken["minimum"].Value<decimal>();
            }
            if (schemaToken["maximum"] != null)
            {
                schema.Maximum = schemaToken["maximum"].Value<decimal>();
            }

            if (schemaToken["minLength"] != null)
            {
                // MinLength and MaxLength are read as int, so a fractional or oversized value
                // fails the conversion.
                schema.MinLength = schemaToken["minLength"].Value<int>();
            }
            if (schemaToken["maxLength"] != null)
            {
                schema.MaxLength = schemaToken["maxLength"].Value<int>();
            }

            if (schemaToken["pattern"] != null)
            {
                schema.Pattern = schemaToken["pattern"].ToString();
            }

            if (schemaToken["allOf"] != null)
            {
                schema.AllOf = new List<OpenApiSchema>();
                // OfType<JToken> iterates the token's children, so each array entry is converted
                // as its own subschema.
                foreach (var subSchema in schemaToken["allOf"].OfType<JToken>())
                {
                    schema.AllOf.Add(ConvertJsonSchemaToOpenApiSchema(subSchema));
                }
            }

            if (schemaToken["anyOf"] != null)
            {
                schema.AnyOf = new List<OpenApiSchema>();
                foreach (var subSchema in schemaToken["anyOf"].OfType<JToken>())
                {
                    schema.AnyOf.Add(ConvertJsonSchemaToOpenApiSchema(subSchema));
                }
            }

            if (schemaToken["oneOf"] != null)
            {
                schema.OneOf = new List<OpenApiSchema>();
                foreach (var subSchema in schemaToken["oneOf"].OfType<JToken>())
                {
                    schema.OneOf.Add(ConvertJsonSchemaToOpenApiSchema(subSchema));
                }
            }

            return schema;
        }
        /// <summary>
        /// A ref without a slash makes LastIndexOf return -1 and Substring(0) keep it whole, so
        /// "Pet" stays "Pet".
        /// </summary>
        private string ConvertReferencePath(string jsonSchemaRef)
        {
            // JSON Schema's $ref is usually "#/definitions/SomeDefinition"; the reference id is
            // "SomeDefinition", which the serializer writes as "#/components/schemas/SomeDefinition"
            return jsonSchemaRef.Substring(jsonSchemaRef.LastIndexOf('/') + 1);
        }
    }
}
