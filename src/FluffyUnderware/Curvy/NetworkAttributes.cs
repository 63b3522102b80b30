/*
 * Three field attributes that inspector drawers can read. One carries a message text that defaults
 * to "Source missing"; the other two each carry a tooltip set through their only constructor.
 */
using System;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class PCModuleSelectorAttribute : PropertyAttribute
    {
        /// <summary>
        /// This default is kept unless the attribute usage overrides it with a named argument such
        /// as MissingMessage = "...".
        /// </summary>
        public string MissingMessage = "Source missing";
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class NetworkNodeSelectorAttribute : PropertyAttribute
    {
        public string Tooltip;
        public NetworkNodeSelectorAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class NetworkEdgeSelectorAttribute : PropertyAttribute
    {
        public string Tooltip;
        public NetworkEdgeSelectorAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }
        
    }
}
