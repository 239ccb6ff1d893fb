using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Config {
  // The older contract's property categories (each with its meta attributes), for their callers (017
  // Configurator/Descriptors/UnitTypeDescriptor.cs and CategoryDescriptor.cs). The descriptor's message carries
  // none, so the list is empty and the unit's properties keep the standard sorting.
  public sealed partial class PropertyCategoryDescriptor {
    public scg::List<Types.Category> Categories { get; } = new scg::List<Types.Category>();

    public static partial class Types {
      public sealed class Category {
        public string Name { get; set; }
        public MetaInformation RepositoryMetaInformation { get; set; }
      }

      public sealed class MetaInformation {
        public scg::List<MetaAttribute> Attributes { get; } = new scg::List<MetaAttribute>();
      }

      public sealed class MetaAttribute {
        public string Name { get; set; }
        public object Value { get; set; }
      }
    }
  }
}
