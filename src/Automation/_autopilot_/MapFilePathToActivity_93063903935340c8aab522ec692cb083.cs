/*
 * Maps a workflow file's relative path to a new instance of its matching activity type, created by
 * assembly and type name through reflection.
 */
using System.Activities;

#pragma warning disable

namespace UiPath
{
    public static class MapFilePathToActivity_93063903935340c8aab522ec692cb083
    {
        public static Activity MapFilePathToActivity(string relativePath)
        {
            // Matching is exact and case-sensitive, so any other spelling or unlisted path falls
            // through to null.
            if (relativePath == @"Main.xaml")
            {
              return (Activity)global::System.Activator.CreateInstance("Automation_Main", "Automation.Main").Unwrap();
            }
            if (relativePath == @"GlobalHandlerX.xaml")
            {
              return (Activity)global::System.Activator.CreateInstance("Automation_GlobalHandlerX", "Automation.GlobalHandlerX").Unwrap();
            }
            return null;
        }
    }
}
