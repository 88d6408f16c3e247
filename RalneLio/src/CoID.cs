/*
 * Carrier (operator) of the phone's network, posted with the metadata request as "coid".
 */
namespace RalneLio
{
    /// <summary>
    /// Order gives the values ChinaMobile = 0, ChinaUnicom = 1, ChinaTelecom = 2.
    /// </summary>
    public enum CoID
    {
        ChinaMobile,
        ChinaUnicom,
        ChinaTelecom,
    }
}
