namespace dorbenor.timetracking.copyright.Model;

/// <summary>
/// A registration of an employee's creative work in one month.
/// </summary>
public class RejestracjaPracyTworczej : TimeTrackingCopyRightModule.RejestracjaPracyTworczejRow
{
}
