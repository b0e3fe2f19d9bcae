// A stand-in for the Windows Installer automation types (COM, ProgID "WindowsInstaller.Installer")
// that NetworkCheckHelper uses to read the ProductVersion of the bundled Bonjour MSI. Only the
// members it calls are here, written from that caller. The installer object itself comes from
// the Windows COM server; there is no COM under Mono (Type.GetTypeFromProgID throws there), so
// on this machine the call fails before these types are reached and NetworkCheckHelper logs it.
namespace WindowsInstaller
{
    /// <summary>
    /// Open modes of an installer database.
    /// </summary>
    public enum MsiOpenDatabaseMode
    {
        msiOpenDatabaseModeReadOnly = 0
    }

    /// <summary>
    /// The installer object: opens MSI databases.
    /// </summary>
    public interface Installer
    {
        Database OpenDatabase(string databasePath, MsiOpenDatabaseMode openMode);
    }

    /// <summary>
    /// An opened MSI database.
    /// </summary>
    public interface Database
    {
        View OpenView(string sql);
    }

    /// <summary>
    /// A query on a database.
    /// </summary>
    public interface View
    {
        void Execute();

        /// <summary>
        /// Next record of the query, null when there is none.
        /// </summary>
        Record Fetch();

        /// <summary>
        /// Ends the query.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// One row of a query; fields are numbered from 1.
    /// </summary>
    public interface Record
    {
        string get_StringData(int field);
    }
}
