/*
 * Extension method that turns any object into an XML string, building the serializer from the
 * runtime type so derived instances keep their own members.
 */
using System.IO;

using System.Xml.Serialization;

/// <summary>
/// Serializes objects to XML.
/// </summary>
public static class Serialize
{
    public static string SerializeObject<T>(this T toSerialize)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

        using (StringWriter textWriter = new StringWriter())
        {
            xmlSerializer.Serialize(textWriter, toSerialize);
            return textWriter.ToString();
        }
    }
}
