/// <summary>
/// Three enums naming options for end points, orientation and wrap mode.
/// </summary>
public enum eEndPointsMode {AUTO, AUTOCLOSED, EXPLICIT};
public enum eOrientationMode {NODE, TANGENT};
public enum eWrapMode { ONCE,LOOP}
