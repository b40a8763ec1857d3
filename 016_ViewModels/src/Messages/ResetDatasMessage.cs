namespace ViewModels.Messages
{
    /// <summary>
    /// Message notifying an outdated data computation as a section inertia has changed or the solving of an axial force computation depending 
    /// if it is used for a rectangular cage or a circular cage computation.
    /// </summary>
    public class ResetDatasMessage { }
}
