using System.Reflection;

using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace FluffyUnderware.Curvy
{
/// <summary>
/// Relative Vector position
/// </summary>
/// <remarks>Values are clamped between 0 and 1</remarks>
[System.Serializable]
public class CurvyVectorRelative
{

    [SerializeField]
    internal float m_Position = 0;
    [SerializeField]
    internal int m_Direction = 1;
	
	public CurvyVectorRelative()
	{
	}
	
	public CurvyVectorRelative(CurvyVectorRelative org)
	{
		m_Position = org.m_Position;
		m_Direction = org.m_Direction;
	}
	
    public CurvyVectorRelative(float position, int direction)
    {
        this.Direction = direction;
        this.Position = position;
    }

    /// <summary>
    /// Position in the range from 0 to 1
    /// </summary>
    public float Position
    {
        get { return m_Position; }
        set
        {
            if (m_Position != value)
            {
                m_Position = value;
                Validate();
            }
        }

    }

    public int Direction
    {
        get { return m_Direction; }
        set
        {
            if (value != m_Direction)
            {
                if (value > 0)
                    m_Direction = 1;
                else
                    m_Direction = -1;
            }
        }
    }


    public virtual void Validate()
    {
        m_Position = Mathf.Clamp01(m_Position);
    }
}

/// <summary>
/// A Vector that can be both relative and absolute
/// </summary>
/// <remarks>Values are clamped in relative mode</remarks>
[System.Serializable]
public class CurvyVector : CurvyVectorRelative
{
    public float MaxDistance;
	
	public CurvyVector ()
	{
		MaxDistance = -1;
	}
	public CurvyVector(CurvyVector org)
	{
		this.MaxDistance = org.MaxDistance;
		m_Position = org.m_Position;
		m_Direction = org.m_Direction;
	}
	
    public CurvyVector(float position, int direction):this(position,direction,-1)
    {
    }

    public CurvyVector(float position, int direction, float maxDistance)
    {
        this.MaxDistance = maxDistance;
        this.Direction = direction;
        this.Position = position;
    }


    /// <summary>
    /// Validates object for current MaxDistance
    /// </summary>
    /// <param name="maxDistance">Maximum distance (Spline Length)</param>
    public void Absolute(float maxDistance)
    {
        this.MaxDistance = maxDistance;
        Validate();
    }

    public void Relative()
    {
        this.MaxDistance = -1;
        Validate();
    }

    public void Validate(float maxDistance)
    {
        MaxDistance = maxDistance;
        Validate();
    }

    public override void Validate()
    {
        if (MaxDistance == -1)
            base.Validate();
        else // Absolute mode
            m_Position = Mathf.Clamp(m_Position, 0, MaxDistance);
    }
}

/// <summary>
/// Carries a range definition
/// </summary>
[System.Serializable]
public class CurvyRange
{
    public enum RangeMode { Relative, Absolute, NonLinear };
    /// <summary>
    /// Range definition mode
    /// </summary>
    public RangeMode Mode;
    /// <summary>
    /// Range start
    /// </summary>
    public float From;
    /// <summary>
    /// Range end
    /// </summary>
    public float To;

    public float MaxDistance;

    /// <summary>
    /// Creates a Range Object
    /// </summary>
    /// <remarks>By default, relative range from 0 to 1 is created</remarks>
    public CurvyRange()
    {
        Mode = RangeMode.Relative;
        From = 0;
        To = 1;
    }

    /// <summary>
    /// Creates a Range Object of choosen type
    /// </summary>
    /// <param name="mode">Range Mode</param>
    /// <param name="from">Range Start</param>
    /// <param name="to">Range End</param>
    public CurvyRange(RangeMode mode, float from, float to)
    {
        Mode = mode;
        From = from;
        To = to;
    }

    /// <summary>
    /// Range length (in the range mode's own units)
    /// </summary>
    public float Length
    {
        get { return To - From; }
    }


    /// <summary>
    /// A new relative Range
    /// </summary>
    public static CurvyRange Relative(float from, float to)
    {
        CurvyRange r = new CurvyRange(RangeMode.Relative, from, to);
        r.Validate();
        return r;
    }

    /// <summary>
    /// A new absolute Range
    /// </summary>
    public static CurvyRange Absolute(float from, float to)
    {
        CurvyRange r = new CurvyRange(RangeMode.Absolute, from, to);
        r.Validate(to);
        return r;
    }

    /// <summary>
    /// A new non-linear Range
    /// </summary>
    public static CurvyRange NonLinear(float from, float to)
    {
        CurvyRange r = new CurvyRange(RangeMode.NonLinear, from, to);
        r.Validate();
        return r;
    }

    /// <summary>
    /// Validate for current properties
    /// </summary>
    public void Validate(float maxDistance)
    {
        MaxDistance = maxDistance;
        Validate();
    }

    public void Validate()
    {
        if (From < 0)
            From = 0;

        if (Mode == RangeMode.Absolute)
        {
            if (To > MaxDistance)
                To = MaxDistance;
        }
        else
        {
            if (From > 1)
                From = 1;
            if (To > 1)
                To = 1;
        }
        if (To < From)
            To = From;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;

        CurvyRange r = obj as CurvyRange;
        if (r == null) return false;

        return Equals(r);
    }

    public bool Equals(CurvyRange with)
    {
        return (
           Mode == with.Mode
            && Mathf.Approximately(From, with.From)
            && Mathf.Approximately(To, with.To)
        );
    }

    public override int GetHashCode()
    {
        return new { Mode, From, To }.GetHashCode();
    }
}

/// <summary>
/// Defines how a Spline should be distributed and steps between are stored in cache
/// </summary>
[System.Serializable]
public class CurvyDistribution
{
    public enum DistributionMode
    {
        /// <summary>
        /// Steps are created using the spline's bezier space
        /// </summary>
        NonLinear,
        /// <summary>
        /// Steps are created in equal distances
        /// </summary>
        Distance,
        /// <summary>
        /// Steps are created adaptively depending on spline curvature
        /// </summary>
        Adaptive
    };
    /// <summary>
    /// Definition Mode
    /// </summary>
    public DistributionMode Mode;


    /// <summary>
    /// Step Distance
    /// </summary>
    public float Step;
    /// <summary>
    /// For adaptive distribution - minimum distance a step takes between two points
    /// </summary>
    public float MinDistance;
    /// <summary>
    /// For adaptive distribution - threshold that determinates the creation of a step. Try smaller values for smoother results
    /// </summary>
    public float Angle;

    /// <summary>
    /// Creates a CurvyDistribution object
    /// </summary>
    /// <remarks>Default is Distance, Step=1, MinDistance=0.2, Angle=5</remarks>
    public CurvyDistribution()
    {
        Mode = DistributionMode.Distance;
        Step = 1;
        MinDistance = 0.2f;
        Angle = 5f;
    }

    /// <summary>
    /// Creates a CurvyDistribution object
    /// </summary>
    /// <param name="mode">Definition mode</param>
    /// <param name="step">Step size</param>
    /// <param name="angle">For adaptive distribution - threshold that determinates the creation of a step. Try smaller values for smoother results</param>
    /// <param name="minDistance">For adaptive distribution - minimum distance a step takes between two points</param>
    public CurvyDistribution(DistributionMode mode, float step, float angle, float minDistance)
    {
        Mode = mode;
        Step = step;
        MinDistance = minDistance;
        Angle = angle;
    }
	
	/// <summary>
	/// Create Non-Linear distribution
	/// </summary>
	public static CurvyDistribution NonLinear(float step)
	{
		return new CurvyDistribution(DistributionMode.NonLinear,step,0,5f);
	}
	
	public static CurvyDistribution Distance(float step)
	{
		return new CurvyDistribution(DistributionMode.Distance,step,0,5f);
	}
	
	public static CurvyDistribution Adaptive(float angle, float minDistance)
	{
		return new CurvyDistribution(DistributionMode.Adaptive,-1,angle,minDistance);	
	}

    public void Validate()
    {
        if (Mathf.Approximately(0, Angle))
            Angle = 0.001f;
        if (MinDistance < 0.001f)
            MinDistance = 0.001f;
        if (Step < 0.0001f)
            Step = 0.0001f;
    }

    public bool Equals(CurvyDistribution with)
    {
        return (
           Mode == with.Mode
            && Mathf.Approximately(Step, with.Step)
            && Mathf.Approximately(MinDistance, with.MinDistance)
            && Mathf.Approximately(Angle, with.Angle)
        );
    }
    public override int GetHashCode()
    {
        return new { Mode, Step, MinDistance, Angle }.GetHashCode();
    }
}

    public static class EnumExt
    {
        public static bool HasFlag(this System.Enum variable, params System.Enum[] flags)
        {
            if (flags.Length == 0)
                throw new System.ArgumentNullException("flags");
            System.Type type = variable.GetType();
            for (int n = 0; n < flags.Length; n++)
            {
                if (!System.Enum.IsDefined(type, flags[n]))
                    throw new System.ArgumentException(string.Format("Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", flags[n].GetType(), type));
                ulong uLong = System.Convert.ToUInt64((object)flags[n]);
                if ((System.Convert.ToUInt64((object)variable) & uLong) == uLong)
                    return true;
            }
            return false;
        }

        public static T Set<T>(this System.Enum value, T append)
        {
            return Set<T>(value, append, true);
        }

        public static T Set<T>(this System.Enum value, T append, bool OnOff)
        {
            if (append == null)
                throw new System.ArgumentNullException("append");
            System.Type type = value.GetType();
            return (OnOff) ?
              (T)System.Enum.Parse(type, (System.Convert.ToUInt64(value) | System.Convert.ToUInt64((object)append)).ToString())
              : (T)System.Enum.Parse(type, (System.Convert.ToUInt64(value) & ~System.Convert.ToUInt64((object)append)).ToString());

        }

        public static T SetAll<T>(this System.Enum value)
        {
            System.Type type = value.GetType();
            object obj = value;
            string[] enumNames = System.Enum.GetNames(type);
            foreach (string s in enumNames)
                obj = Set<object>((System.Enum)obj, System.Enum.Parse(type, s));
            return (T)obj;
        }
    }
}
