namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Basic utilities for common types reused in the API.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Returns true if the ResponseStatus is a success (value > 0)
        /// </summary>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Relies on the enum's numbering: positive values are successes, zero and negatives
            // are not.
            return (int)status > 0;
        }
    }
}
