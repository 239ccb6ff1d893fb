/*
 * Attribute, applicable to properties only, that stores an integer order set once by its
 * constructor and readable through Order.
 */
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration
{

  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyOrderAttribute : Attribute
  {

    public PropertyOrderAttribute(int order)
    {
      Order = order;
    }

    public int Order { get; private set; }

  }

}
