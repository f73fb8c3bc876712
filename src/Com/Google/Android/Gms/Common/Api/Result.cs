namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    ///  An interface for an object which represents the immediate result of an
    ///  incomplete action. Returned results may either be success or failure. The
    ///  token returned by <see cref="getStatus()"/> andgetStatus() can be inspected to determine
    ///  whether the action was successful or not.
    /// </summary>
    public interface Result
    {
        /// <summary>
        ///  Returns the <see cref="Status"/> of the operation.
        /// </summary>
        Status getStatus();
    }
}
