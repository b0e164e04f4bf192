/*
 * Reads schema information for the node an XmlReader is positioned on, with every result taken
 * from reader.SchemaInfo, so a node that matched no schema item gives null. GetAnnotations gathers
 * annotation items from the matched element or attribute and from its type. The documentation and
 * appinfo getters filter those items by kind and return their text. GetRestriction finds the
 * restriction of a simple type, which the pattern and maxLength getters scan for facets, while the
 * type methods read the datatype of SchemaInfo.SchemaType directly.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Schema;

namespace ValidazioneDichRespInvCiv
{
    class SchemaDichiarazioniInfo
    {
        /// <summary>
        /// Appends each item of annotations to collection and creates the collection through the
        /// ref parameter on first use; a null annotation leaves collection as it was, possibly
        /// still null.
        /// </summary>
        public static void combine(ref XmlSchemaObjectCollection collection, XmlSchemaAnnotation annotations)
        {
            if (annotations == null)
                return;

            if (collection == null)
                collection = new XmlSchemaObjectCollection();

            foreach (XmlSchemaObject obj in annotations.Items)
                collection.Add(obj);
        }

        /// <summary>
        /// Only elements, end elements and attributes are handled; any other node type gives null.
        /// Items from the element or attribute come before those from its type.
        /// </summary>
        public static XmlSchemaObjectCollection GetAnnotations(XmlReader reader)
        {
            // Stays null until combine finds an annotation, so a node whose schema item and type
            // carry no annotation also yields null.
            XmlSchemaObjectCollection collection = null;

            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                case XmlNodeType.EndElement:
                    if (reader.SchemaInfo.SchemaElement == null) return collection;
                    combine(ref collection, reader.SchemaInfo.SchemaElement.Annotation);
                    if (reader.SchemaInfo.SchemaElement.ElementSchemaType == null) return collection;
                    combine(ref collection, reader.SchemaInfo.SchemaElement.ElementSchemaType.Annotation);
                    return collection;

                case XmlNodeType.Attribute:
                    if (reader.SchemaInfo.SchemaAttribute == null) return collection;
                    combine(ref collection, reader.SchemaInfo.SchemaAttribute.Annotation);
                    if (reader.SchemaInfo.SchemaAttribute.AttributeSchemaType == null) return collection;
                    combine(ref collection, reader.SchemaInfo.SchemaAttribute.AttributeSchemaType.Annotation);
                    return collection;
            }

            return null;
        }

        public static System.Type GetClrType(XmlReader reader)
        {
            // ValueType is the CLR type the datatype maps values to, for example System.Int32 for
            // xs:int; a node without a Datatype gives null.
            if (reader.SchemaInfo.SchemaType == null || reader.SchemaInfo.SchemaType.Datatype == null) return null;

            return reader.SchemaInfo.SchemaType.Datatype.ValueType;
        }

        public static object GetTypedData(XmlReader reader, object data, System.Type dataType)
        {
            // Complex types have no Datatype, so they give null as in GetClrType.
            if (reader.SchemaInfo.SchemaType == null || reader.SchemaInfo.SchemaType.Datatype == null) return null;
            // ChangeType converts data to dataType by the schema datatype's rules, for example the
            // string "42" to the int 42 when dataType is typeof(int).
            return reader.SchemaInfo.SchemaType.Datatype.ChangeType(data, dataType);
        }

        public static string GetXmlDataType(XmlReader reader)
        {
            if (reader.SchemaInfo.SchemaType == null) return null;

            // The XmlTypeCode name is returned as text, for example "Int" for xs:int or "String"
            // for xs:string.
            return reader.SchemaInfo.SchemaType.TypeCode.ToString();
        }

        public static List<string> GetDocumentation(XmlReader reader)
        {
            XmlSchemaObjectCollection collection = null;

            collection = GetAnnotations(reader);

            // No annotations gives null, while annotations without documentation give an empty
            // list, so callers can tell the two cases apart.
            if (collection == null) return null;

            List<String> interno = new List<String>();

            foreach (XmlSchemaObject obj in collection)
            {
                if ( obj is XmlSchemaDocumentation)
                {
                    // Each markup node adds its own InnerText, so documentation with several child
                    // nodes gives several entries.
                    foreach (XmlNode doc in ((XmlSchemaDocumentation)obj).Markup)
                        interno.Add(doc.InnerText);
                }
            }

            return interno;
        }

        public static List<string> GetAppInfo(XmlReader reader)
        {
            XmlSchemaObjectCollection collection = null;

            collection = GetAnnotations(reader);

            if (collection == null) return null;

            List<String> interno = new List<String>();

            foreach (XmlSchemaObject obj in collection)
            {
                if (obj is XmlSchemaAppInfo)
                {
                    foreach (XmlNode doc in ((XmlSchemaAppInfo)obj).Markup)
                        interno.Add(doc.InnerText);
                }
            }

            return interno;
        }

        public static String GetAppInfoErrore(XmlReader reader)
        {
            XmlSchemaObjectCollection collection = null;

            collection = GetAnnotations(reader);

            if (collection == null) return null;

            List<String> interno = new List<String>();

            foreach (XmlSchemaObject obj in collection)
            {
                if (obj is XmlSchemaAppInfo)
                {
                    foreach (XmlNode doc in ((XmlSchemaAppInfo)obj).Markup)
                        interno.Add(doc.InnerText.ToString());
                }
            }

            // Only the first appinfo text is returned; because GetAnnotations adds items in
            // element-then-type order, an element's own appinfo comes before its type's.
            if (interno.Count > 0) return interno.First();
            else return null;
        }

        public static XmlSchemaSimpleTypeRestriction GetRestriction(XmlReader reader)
        {
            XmlSchemaSimpleTypeRestriction restriction;

            // Unlike GetAnnotations, a start Element is not handled and gives null, so callers
            // must call this on the EndElement or on an attribute.
            switch (reader.NodeType)
            {
                case XmlNodeType.EndElement:
                    if (reader.SchemaInfo.SchemaElement == null) return null;
                    XmlSchemaSimpleType element = reader.SchemaInfo.SchemaElement.ElementSchemaType as XmlSchemaSimpleType;
                    if (element == null) return null;
                    // A list or union simple type fails the cast, so null is returned.
                    restriction = element.Content as XmlSchemaSimpleTypeRestriction;
                    break;
                case XmlNodeType.Attribute:
                    if (reader.SchemaInfo.SchemaAttribute == null) return null;
                    restriction = reader.SchemaInfo.SchemaAttribute.AttributeSchemaType.Content as XmlSchemaSimpleTypeRestriction;
                    break;
                default:
                    return null;
            }

            return restriction;
        }

        public static List<String> GetPattern(XmlReader reader)
        {
            XmlSchemaSimpleTypeRestriction restriction = GetRestriction(reader);

            if (restriction == null) return null;

            List<String> interno = new List<String>();
            
            // Only facets declared directly on this restriction are seen; facets inherited from
            // its base type are not collected.
            foreach (XmlSchemaObject facet in restriction.Facets)
            {
                // Each pattern facet adds its regular expression text; a restriction with no
                // pattern facet gives an empty list rather than null.
                if (facet is XmlSchemaPatternFacet)
                    interno.Add(((XmlSchemaFacet)facet).Value);
            }

            return interno;
        }

        public static List<int> GetMaxLength(XmlReader reader)
        {
            XmlSchemaSimpleTypeRestriction restriction = GetRestriction(reader);

            if (restriction == null) return null;

            List<int> interno = new List<int>();

            foreach (XmlSchemaObject facet in restriction.Facets)
            {
                if (facet is XmlSchemaMaxLengthFacet)
                    interno.Add(int.Parse(((XmlSchemaFacet)facet).Value));
            }

            return interno;
        }
    }
}
