/*
 * Turns a WCF client configuration section into an indented UTF-8 XML string: a client element
 * with one endpoint element per configured endpoint. Each endpoint gets name, address, binding,
 * contract and bindingConfiguration attributes through a helper that reads a property through a
 * lambda, skips null values and builds the attribute name from the property name.
 */
namespace DRAREREX.Reporting.FacePlugin.Settings 
{ 
    using System; 
    using System.IO; 
    using System.Linq.Expressions; 
    using System.ServiceModel.Configuration; 
    using System.Text; 
    using System.Xml; 
 
    static class ClientSectionExtention 
    { 
        private static readonly string _client = "client";
        private static readonly string _endpoint = "endpoint";
         
        internal static string Serialize(this ClientSection section) 
        { 
            Stream stream = new MemoryStream();
            string output; 

            using (XmlTextWriter xtw = new XmlTextWriter(stream, Encoding.UTF8)) 
            { 
                xtw.Formatting = Formatting.Indented; 
                xtw.Indentation = 4; 
                xtw.IndentChar = ' '; 
 
                xtw.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8' standalone='yes'"); 
                xtw.WriteStartElement(_client); 
                 
                foreach (ChannelEndpointElement endpoint in section.Endpoints) 
                { 
                    xtw.WriteStartElement(_endpoint);
                    xtw.writeAttribute(() => endpoint.Name);
                    xtw.writeAttribute(() => endpoint.Address);
                    xtw.writeAttribute(() => endpoint.Binding);
                    xtw.writeAttribute(() => endpoint.Contract);
                    xtw.writeAttribute(() => endpoint.BindingConfiguration);
                    xtw.WriteEndElement(); 
                } 
                 
                xtw.WriteEndElement(); 
                xtw.Flush(); 
                stream.Flush(); 
                 
                // Reading stays inside the using block because disposing the XmlTextWriter also
                // closes the memory stream it writes to.
                StreamReader streamReader = new StreamReader(stream, Encoding.UTF8, true); 
                // After writing, the position sits at the end of the stream, so without this seek
                // ReadToEnd would return an empty string.
                stream.Seek(0, System.IO.SeekOrigin.Begin); 
                output = streamReader.ReadToEnd(); 
            } 
            return output; 
        } 
         
        /// <summary>
        /// Runs the compiled lambda for the value and reads the member name from its body, which
        /// must be a plain member access such as () =&gt; endpoint.Name; a value-type property
        /// would be wrapped in a conversion node and the cast would throw.
        /// </summary>
        private static void writeAttribute(this XmlTextWriter writer, Expression<Func<object>> expression) 
        { 
            object value = expression.Compile()();
            // A null property yields no attribute at all, not an empty one.
            if (value != null) 
            { 
                string name = ((MemberExpression)expression.Body).Member.Name; 
                // Lowers only the first letter: BindingConfiguration becomes bindingConfiguration
                // and Address becomes address.
                writer.WriteStartAttribute(name.Substring(0, 1).ToLower() + name.Substring(1)); 
                writer.WriteValue(value); 
                writer.WriteEndAttribute(); 
            } 
        } 
    } 
}
