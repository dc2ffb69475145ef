/// <summary>
/// Names two modes, 2D as 0 and 3D as 1, and can be serialized.
/// </summary>
[System.Serializable]
public enum TypeMode
{
    _2D = 0,
    _3D = 1,
}
