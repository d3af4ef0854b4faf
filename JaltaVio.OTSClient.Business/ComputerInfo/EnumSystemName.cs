namespace JaltaVio.OTSClient.Business.ComputerInfo
{
    /// <summary>
    /// Values are implicit, 0 through 6 in declaration order. Inserting a member renumbers every
    /// later one, including unknown.
    /// </summary>
    public enum enumSystemName
    {
        
        /// <summary>
        /// 2000
        /// </summary>
        Windows2000,

        /// <summary>
        /// XP
        /// </summary>
        WindowsXP,

        /// <summary>
        /// 2003
        /// </summary>
        Windows2003,

        /// <summary>
        /// Vista
        /// </summary>
        WindowsVista,

        /// <summary>
        /// Win 7
        /// </summary>
        Windows7,

        /// <summary>
        /// Win 10
        /// </summary>
        Windows10,

        /// <summary>
        /// 未知
        /// </summary>
        unknown,
    }
}
