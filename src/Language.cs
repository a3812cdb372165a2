/// <summary>
/// Game languages, saved as their int value.
/// </summary>
public enum Language
{
    None = 0,
    En,
    Cn,
    TW,
    FR,
    DE,
    IT,
    PT,
    XB,
    HY,
    JP,
    NL,
    ML,
}
