using System;
using System.Drawing;
using C1.C1Flash.Design;
using System.ComponentModel;

namespace C1.C1Flash
{
    ///<summary>
    ///Represents an instance of the PageNumber class, which is derived from
    ///StaticText. This will be treated as a template for dynamically
    ///calculating the page number and will not be directly output. 
    ///</summary>
    [Serializable]
    [TypeConverter(typeof(GenericTypeConverter))]
    public class PageNumber : StaticText
    {
        ///<summary>
        ///This is the default constructor that creates a PageNumber
        ///</summary>
        public PageNumber()
            : base("Page {0}")
        {
        }

        ///<summary>
        ///This is the parameterized constructor that creates a PageNumber with a specific location and size
        ///</summary>
        public PageNumber(Point location, Size size)
            : base("Page {0}", location, size)
        {
        }
    }
}
