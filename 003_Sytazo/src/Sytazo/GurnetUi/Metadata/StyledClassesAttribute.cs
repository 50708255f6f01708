using System;
using System.Collections.Generic;

namespace Sytazo.GurnetUi.Metadata
{
    /// <summary>
    /// Defines a relation between a <see cref="Style"/> and the class
    /// names that an element of the styled type will match.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal class StyledClassesAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StyledClassesAttribute"/> class.
        /// </summary>
        /// <param name="styleClassNames">The name of the style classes declared in the style.</param>
        public StyledClassesAttribute(params string[] styleClassNames)
        {
            // The array is kept as passed, not copied, so later writes to the caller's array show
            // through this list; with no arguments it is empty.
            StyleClassNames = styleClassNames;
        }

        /// <summary>
        /// Gets style class names declared in the style.
        /// </summary>
        public IReadOnlyList<string> StyleClassNames { get; }
    }
}
