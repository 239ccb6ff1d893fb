/*
 * Declares two contracts: one replaces an object's whole attribute set with a new sequence, the
 * other applies a stored value for one property descriptor to a dynamic properties container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
   public interface IChangeAttributesSupport
   {
      void ChangeAttributesTo( IEnumerable<Attribute> newAttributes );
   }

   internal interface ITriggerAction
   {
       void Invoke(IDynamicPropertiesContainer container);
       PropertyDescriptor Property { get; }
       object Value { get; set; }
   }
}
