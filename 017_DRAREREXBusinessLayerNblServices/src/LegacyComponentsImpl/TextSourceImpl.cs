/*
 * Wraps a text source as a media source. The consumer string becomes its name, and the text
 * source's access point becomes its live address, used to look up archive storage in the given
 * bindings. Display name, id and their combined form are delegated to a component identity built
 * from the same text source, while Enabled and AccessPoint read the text source directly.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
   public class TextSourceImpl : MediaSourceImpl, ITextSource
   {
      public event global::System.EventHandler DisplayNameChanged;

      #region fields

      private readonly TextSource _textSource;
      private readonly IComponentIdentity _identity;

      #endregion

      #region constructor
      /// <summary>
      /// The base constructor qualifies the access point through the root container, so LiveAddress
      /// can differ from the raw AccessPoint property.
      /// </summary>
      public TextSourceImpl(TextSource textSource, string consumer, IEnumerable<ArchiveBinding> bindings, IRootContainer root)
         : base(consumer, textSource.AccessPoint, bindings, root)
      {
         _textSource = textSource;
         _identity = new ComponentIdentity(_textSource);
      }

      #endregion

      #region ITextSource Members

      /// <inheritdoc />
      public string AccessPoint => _textSource.AccessPoint;

      #endregion

      #region ICommonDisplayableComponent Members

      /// <inheritdoc />
      public string DisplayIdWithName => _identity.DisplayIdWithName;

      /// <inheritdoc />
      public Framework.Utility.DisplayId DisplayId => _identity.DisplayId;

      /// <inheritdoc />
      public string DisplayName => _identity.DisplayName;

      /// <inheritdoc />
      public bool Enabled => _textSource.Enabled;

      #endregion
   }
}
