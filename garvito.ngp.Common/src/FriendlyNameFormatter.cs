using System.Text;

namespace garvito.ngp.Common
{
    /// <summary>
    /// Expands the format of an object's friendly name: %h host, %d domain, %p parent, %t type, %i (or %id)
    /// object id, %a access point id, %r readable name of the object's kind, %s the short friendly name,
    /// %% a percent sign. Unknown tokens stay as they are.
    /// </summary>
    public class FriendlyNameFormatter
    {
        public string HostName { get; set; }
        public string DomainName { get; set; }
        public string ObjectParent { get; set; }
        public string ObjectType { get; set; }
        public string ObjectId { get; set; }
        public string AccessPointId { get; set; }
        public string ObjectHumanReadableName { get; set; }
        public string ShortFriendlyName { get; set; }

        /// <summary>Default format of the short or the long friendly name.</summary>
        public string GetDefault(bool isShort)
        {
            return isShort ? "%r [%i]" : "%s (%p)";
        }

        public string Format(string format)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '%' || i + 1 == format.Length)
                {
                    sb.Append(format[i]);
                    continue;
                }
                string value;
                switch (format[i + 1])
                {
                    case 'h': value = HostName; break;
                    case 'd': value = DomainName; break;
                    case 'p': value = ObjectParent; break;
                    case 't': value = ObjectType; break;
                    case 'i':
                        value = ObjectId;
                        if (i + 2 < format.Length && format[i + 2] == 'd')
                        {
                            i++;
                        }
                        break;
                    case 'a': value = AccessPointId; break;
                    case 'r': value = ObjectHumanReadableName; break;
                    case 's': value = ShortFriendlyName; break;
                    case '%': value = "%"; break;
                    default:
                        sb.Append('%');
                        continue;
                }
                sb.Append(value ?? string.Empty);
                i++;
            }
            return sb.ToString();
        }
    }
}
