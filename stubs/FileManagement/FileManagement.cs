// Stand-in for the FileManagement asset's static FileManagement class: only its namespace is imported by the Training Manager editor panels (no member is used).
namespace FileManagement
{
    public static class FileManagement
    {
    }
}
