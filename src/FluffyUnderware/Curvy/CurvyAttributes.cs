using System;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Positive/Non-Negative Attribute
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class PositiveAttribute : PropertyAttribute {
		/// <summary>
		/// Tooltip
		/// </summary>
		public string Tooltip;
		/// <summary>
		/// Without a tooltip, Tooltip stays null.
		/// </summary>
		public PositiveAttribute()
		{			
		}
		public PositiveAttribute(string tooltip)
		{		
			Tooltip = tooltip;
		}
	}
	
	
	/// <summary>
	/// Holds inclusive-looking Min and Max bounds for an inspector field. The bounds are stored as
	/// given and are not checked against each other.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class RangeExAttribute : PropertyAttribute {
		/// <summary>
		/// Tooltip
		/// </summary>
		public string Tooltip;
		/// <summary>
		/// minimal value
		/// </summary>
		public float Min;
		/// <summary>
		/// maximum value
		/// </summary>
		public float Max;
		
		
		public RangeExAttribute(float min, float max)
		{
			Min = min;
			Max = max;
			
		}
		/// <summary>
		/// Same as the two-argument form, plus a tooltip.
		/// </summary>
		public RangeExAttribute(float min, float max, string tooltip)
		{
			Min = min;
			Max = max;
			Tooltip = tooltip;
			
		}		
	}

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class LabelAttribute : PropertyAttribute{
        /// <summary>
        /// Replacement for default inspector label
        /// </summary>
        public string Text = string.Empty;
        /// <summary>
        /// Tooltip if mouse cursor is over label
        /// </summary>
        public string Tooltip;


        /// <summary>
        /// Leaves Text empty and Tooltip null.
        /// </summary>
        public LabelAttribute()
        {
        }
        /// <summary>
        /// Creates a new LabelAttribute
        /// </summary>
        /// <param name="text"></param>
        public LabelAttribute(string text)
            : this(text, null)
        {
        }
        /// <summary>
        /// Tooltip may be null, which the single-argument constructor passes.
        /// </summary>
        public LabelAttribute(string text, string tooltip)
        {
            this.Text = text;
            this.Tooltip = tooltip;
        }
        
    }

}
