// Stand-in for Rendario.Applications.Common.Tasks (the maker's task library): when a task saves its diagnostic data.
namespace Rendario.Applications.Common.Tasks
{
    public enum DiagnosticSaveStrategy
    {
        Never,
        Always
    }
}
