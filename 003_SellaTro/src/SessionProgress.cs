namespace SellaTro;

/// <summary>
/// Milestones in a Connector session attempt.
/// </summary>
public enum SessionProgress
{
    /// <summary>
    /// Value 0, so default(SessionProgress) is Started; reordering renumbers members.
    /// </summary>
    Started,

    Progress,

    Completed,
}
