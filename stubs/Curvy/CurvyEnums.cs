// Stand-in for the Curvy spline library (not the real library): its interpolation and update-method enums.

/// <summary>How a spline runs between its control points.</summary>
public enum CurvyInterpolation { Linear, CatmulRom }

/// <summary>When a Curvy component updates.</summary>
public enum CurvyUpdateMethod { Update, LateUpdate, FixedUpdate }
