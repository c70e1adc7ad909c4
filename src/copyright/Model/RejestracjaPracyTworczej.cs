using dorbenor.timetracking.Enums;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using static dorbenor.timetracking.TimeTrackingCopyRightModule;

namespace dorbenor.timetracking.copyright.Model;

/// <summary>
/// A registration of an employee's creative work in one month.
/// </summary>
public class RejestracjaPracyTworczej : Row
{
    public Pracownik Pracownik { get; set; }
    public YearMonth Okres { get; set; }
    public StatusWniosku StatusWniosku { get; set; }
    public List<PozycjaPracyTworczejRow> PozycjaPracyTworczej { get; } = [];

    /// <summary>
    /// The creative hours of the registration: every day's hours of every position.
    /// </summary>
    public Time IloscGodzinCr => new(PozycjaPracyTworczej.Sum(p => Enumerable.Range(1, 31).Sum(d => p.GetPropertyValue($"Dzien{d}"))), 0);
}
