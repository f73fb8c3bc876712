namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    ///  A callback for a single result.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        ///  Called when the <see cref="com.google.android.gms.common.api.Result">
        ///  </see> is ready.
        ///  <p>
        ///  Instead of a typed parameter, its called the same name as the type parameter
        ///  for prettier syntax when used as an anonymous class.
        ///  <p>
        /// </summary>
        void onResult(R arg_Result_1);

    }
}
