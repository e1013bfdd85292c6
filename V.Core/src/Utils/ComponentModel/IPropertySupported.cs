/*
 * Lets a type report, one property descriptor at a time, whether it supports that property.
 */
using System.ComponentModel;

namespace V.Core.Utils.ComponentModel
{
    public interface IPropertySupported
    {
        bool PropertySupport(PropertyDescriptor propertyDescriptor);
    }    
}
