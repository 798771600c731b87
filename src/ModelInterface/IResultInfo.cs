/*
 * Describes one stored result by job id, load id, load type and file name. It has methods that
 * resolve its path and check whether the file exists.
 */
namespace ModelInterface
{
    public interface IResultInfo
    {
        int JobId { get; set; }
        int LoadId { get; set; }
        LoadType LoadType { get; set; }
        string FileName { get; set; }

        string GetFilePath();
        bool IsResultFileExist();
    }
}
