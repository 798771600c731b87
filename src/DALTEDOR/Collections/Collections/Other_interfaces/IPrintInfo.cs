namespace DALTEDOR.Collections.Collections.Other_interfaces
{
    /// <summary>
    /// Defines print info interface
    /// </summary>
    public interface IPrintInfo
    {
        /// <summary>
        /// Print all the info
        /// </summary>
        /// <returns>All the info</returns>
        string PrintFullInfo();

        /// <summary>
        /// Print only head info
        /// </summary>
        /// <returns>Head info</returns>
        string PrintShortInfo();
    }
}
