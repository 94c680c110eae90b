/*
 * Writes an object's public properties to a stream as one tag-like text line named after its
 * runtime type, using reflection results cached per type. Serialize first gets the property list
 * from the shared static cache under a lock. It then writes an opening tag, one name="value" pair
 * per property and a closing tag, and closes the writer. Deserialize reads the stream to its end
 * and returns null. Binder, context and surrogate selector are only stored and handed back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Text;

namespace SimpleSerialization
{
    /// <summary>
    /// IFormatter implementation for Simple formatted serialization. It is best to use Simple
    /// serialization only for transient data. Simple serialization is smaller than binary 
    /// serialization, but necessarily suffers from lack of support for version tolerant 
    /// serialization.
    /// </summary>
    class SimpleSerialization : IFormatter
    {
        /// <summary>
        /// Per-type cache of GetProperties results, shared by every instance; Serialize locks it
        /// while it looks up or adds a type.
        /// </summary>
        static Dictionary<Type, PropertyInfo[]> propertyCache = new Dictionary<Type, PropertyInfo[]>();
        #region IFormatter Members

        private SerializationBinder binder;
        private StreamingContext context;
        private ISurrogateSelector surrogateSelector;

        public SimpleSerialization()
        {
            // The default context marks all streaming states, and nothing in this class reads it.
            context = new StreamingContext(StreamingContextStates.All);
        }

        public object Deserialize(Stream serializationStream)
        {
            StreamReader reader = new StreamReader(serializationStream);
            reader.ReadToEnd();

            return null;
        }

        public void Serialize(Stream serializationStream, object graph)
        {
            PropertyInfo[] properties = null;
            // A null graph throws here, before anything is looked up or written.
            Type type = graph.GetType();
            // The check and the Add both sit inside the lock, so two threads serializing a new
            // type cannot both add it, which would make Dictionary.Add throw on the duplicate key.
            lock (propertyCache)
            {
                if (!propertyCache.ContainsKey(graph.GetType()))
                {
                    properties = graph.GetType().GetProperties();
                    propertyCache.Add(type, properties);
                }
                else
                {
                    properties = propertyCache[type];
                }
            }

            StreamWriter writer = new StreamWriter(serializationStream);

            writer.Write(string.Format("<{0}>", graph.GetType().Name));
            StringBuilder builder = new StringBuilder(64);
            for (int i = 0; i < properties.Length; i++)
            {
                builder.Length = 0;
                // Each pair has a space on both sides, and a null value prints as empty; a Point
                // with X=3 and Y=4 gives <Point> X="3"  Y="4" </Point> followed by a newline.
                builder.AppendFormat(" {0}=\"{1}\" ", properties[i].Name, properties[i].GetValue(graph, null));
                writer.Write(builder);
            }

            writer.WriteLine(string.Format("</{0}>", graph.GetType().Name));
            // Closing the writer flushes it and also closes the caller's stream, so nothing more
            // can be written to that stream afterwards.
            writer.Close();
        }

        public ISurrogateSelector SurrogateSelector
        {
            get
            {
                return surrogateSelector;
            }
            set
            {
                surrogateSelector = value;
            }
        }

        public SerializationBinder Binder
        {
            get
            {
                return binder;
            }
            set
            {
                binder = value;
            }
        }

        public StreamingContext Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }

        #endregion
    }
}
