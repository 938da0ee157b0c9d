/// <summary>
/// Which part of the plug a resource belongs to.
/// </summary>
public enum ResourceSource
{
    plug,
    lobby,
    game,
}

/// <summary>
/// Who asks for a resource: the plug itself (global) or the current lobby or game (module).
/// </summary>
public enum ResourceFrom
{
    global,
    module,
}

public enum Anchor
{
    Left_Top,
    Left_Center,
    Left_Bottom,
    Center_Top,
    Center_Center,
    Center_Bottom,
    Right_Top,
    Right_Center,
    Right_Bottom,
    Full_Screen,
    Top_Horizontal_Full_Screen,
    Center_Horizontal_Full_Screen,
}

public enum UILayer
{
    Top,
    Bottom,
}

public enum SceneType
{
    lobby,
    Game,
}

public enum EncryType
{
    DES,
    RSA,
    SimpleRSA,
}
