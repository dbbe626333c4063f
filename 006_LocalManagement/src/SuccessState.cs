namespace LocalManagement
{
    /// <summary>
    /// State of a long task shown to the user.
    /// </summary>
    public enum SuccessState
    {
        Running,
        Executing,
        Success,
        Fail,
        Cancel,
        ClickCompleteButton,
    }
}
