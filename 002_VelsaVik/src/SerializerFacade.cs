/*
 * Static entry points that each build a fresh serializer and cache for every call. The caches keep
 * reflection data in their own dictionaries, so type information built by one call is reused by
 * later ones. The basic methods use SimpleSerialization with type-named elements. The
 * attribute-information methods use the markup-aware serializer. Both deserialize methods use the
 * basic serializer, reading XML either from a stream or from a string copied into memory.
 */
using System.Text;
using System.IO;

namespace VelsaVik
{
    public class SerializerFacade
    {
        public static StringBuilder SerializeBasic(object source)
        {
            StringBuilder xmlOutput = new StringBuilder();
            // The caller gets the builder itself and can convert it to a string or append more.
            VelsaVik.Serialization.SimpleSerialization serializer = new Serialization.SimpleSerialization(new VelsaVik.Serialization.ReflectionPropertyCache());
            serializer.Serialize(xmlOutput, source);
            return xmlOutput;
        }

        public static StringBuilder SerializeWithAttributeInformation(object source)
        {
            StringBuilder xmlOutput = new StringBuilder();
            // Goes through the attribute-aware cache, which keeps its own dictionary apart from
            // the basic facade's.
            AttributeInfoMarkedSerializer serializer = new AttributeInfoMarkedSerializer(new VelsaVik.AttributeInfoReflectionPropertyCache());
            serializer.Serialize(xmlOutput, source);
            return xmlOutput;
        }

        public static Stream SerializeWithAttributeInformation(object source, Stream stream)
        {
            AttributeInfoMarkedSerializer serializer = new AttributeInfoMarkedSerializer(new VelsaVik.AttributeInfoReflectionPropertyCache());
            serializer.Serialize(stream, source);
            return stream;
        }

        public static Stream Serialize(object source, Stream stream)
        {
            VelsaVik.Serialization.SimpleSerialization serializer = new Serialization.SimpleSerialization(new VelsaVik.Serialization.ReflectionPropertyCache());
            // The returned stream is the one passed in, left positioned after the written XML.
            serializer.Serialize(stream, source);
            return stream;
        }

        public static T Deserialize<T> (Stream stream)
        {
            VelsaVik.Serialization.SimpleSerialization serializer = new Serialization.SimpleSerialization(new VelsaVik.Serialization.ReflectionPropertyCache());
            // The stream is read from its current position to its end.
            return (T)serializer.Deserialize(stream, typeof(T));
        }

        public static T Deserialize<T>( string XML)
        {
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream);
            streamWriter.Write(XML);
            streamWriter.Flush();
            // Writing left the position at the end, so without this rewind ReadToEnd would return
            // an empty string.
            stream.Position = 0;
            VelsaVik.Serialization.SimpleSerialization serializer = new Serialization.SimpleSerialization(new VelsaVik.Serialization.ReflectionPropertyCache());
            return (T)serializer.Deserialize(stream, typeof(T));
        }
    }
}
