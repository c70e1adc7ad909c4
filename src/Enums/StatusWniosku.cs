namespace dorbenor.timetracking.Enums;

/// <summary>
/// The status of a registration of creative work: authorized, then settled.
/// </summary>
public enum StatusWniosku
{
    Authorized,
    Rozliczony
}
