using dorbenor.timetracking.copyright.Model;
using Soneta.Business;

namespace dorbenor.timetracking;

/// <summary>
/// The module of creative-work registrations: each holds an employee's creative hours of one month,
/// day by day in its positions.
/// </summary>
public class TimeTrackingCopyRightModule(Session session)
{
    public static TimeTrackingCopyRightModule GetInstance(Row row) => StaticsTimeTrackingCopyRightModule.GetTimeTrackingCopyRight(row.Session);

    public RejPracyTworczejTable RejPracyTworczej { get; } = new(session);

    public class RejPracyTworczejTable(Session session) : Table<RejestracjaPracyTworczej>(session)
    {
        // [pracownik, date] gives the employee's registrations whose month holds the date.
        public Key<RejestracjaPracyTworczej> WgPracownikOkres => new(this, r => r.Pracownik, r => r.Okres);
    }

    /// <summary>
    /// A position of a registration: whole creative hours on each day of the month.
    /// </summary>
    public class PozycjaPracyTworczejRow
    {
        public int Dzien1 { get; set; }
        public int Dzien2 { get; set; }
        public int Dzien3 { get; set; }
        public int Dzien4 { get; set; }
        public int Dzien5 { get; set; }
        public int Dzien6 { get; set; }
        public int Dzien7 { get; set; }
        public int Dzien8 { get; set; }
        public int Dzien9 { get; set; }
        public int Dzien10 { get; set; }
        public int Dzien11 { get; set; }
        public int Dzien12 { get; set; }
        public int Dzien13 { get; set; }
        public int Dzien14 { get; set; }
        public int Dzien15 { get; set; }
        public int Dzien16 { get; set; }
        public int Dzien17 { get; set; }
        public int Dzien18 { get; set; }
        public int Dzien19 { get; set; }
        public int Dzien20 { get; set; }
        public int Dzien21 { get; set; }
        public int Dzien22 { get; set; }
        public int Dzien23 { get; set; }
        public int Dzien24 { get; set; }
        public int Dzien25 { get; set; }
        public int Dzien26 { get; set; }
        public int Dzien27 { get; set; }
        public int Dzien28 { get; set; }
        public int Dzien29 { get; set; }
        public int Dzien30 { get; set; }
        public int Dzien31 { get; set; }

        public int GetPropertyValue(string nazwa) => (int)GetType().GetProperty(nazwa).GetValue(this);
    }
}

public static class StaticsTimeTrackingCopyRightModule
{
    public static TimeTrackingCopyRightModule GetTimeTrackingCopyRight(Session session) => session.GetModule<TimeTrackingCopyRightModule>();
}
