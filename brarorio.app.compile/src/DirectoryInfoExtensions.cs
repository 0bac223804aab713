/*
 * Adds a CopyTo extension on DirectoryInfo that copies a directory's files into a destination
 * path, creating the destination if needed and, when recursive is true, copying subdirectories
 * too.
 */
using System;
using System.IO;

namespace brarorio.app.compile
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Copies the contents of a directory to a destination directory.
        /// </summary>
        /// <param name="source">The source directory.</param>
        /// <param name="destDirectory">The destination directory.</param>
        /// <param name="recursive">Specifies whether to copy subdirectories recursively.</param>
        public static void CopyTo(this DirectoryInfo source, string destDirectory, bool recursive)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destDirectory == null)
            {
                throw new ArgumentNullException("destDirectory");
            }

            if (!source.Exists)
            {
                throw new DirectoryNotFoundException("Source directory not found: " + source.FullName);
            }

            // An existing destination is kept, and its files that the source does not have are
            // left in place.
            var destination = new DirectoryInfo(destDirectory);
            if (!destination.Exists)
            {
                destination.Create();
            }

            // Copy files.
            var files = source.GetFiles();
            foreach (var file in files)
            {
                // Overwrite is true, so a destination file with the same name is replaced.
                file.CopyTo(Path.Combine(destination.FullName, file.Name), true);
            }

            // Copy directories.
            if (!recursive)
            {
                return;
            }

            var dirs = source.GetDirectories();
            foreach (var dir in dirs)
            {
                // Each subdirectory is copied into a same-named folder under the destination,
                // going down to any depth.
                DirectoryInfoExtensions.CopyTo(dir, Path.Combine(destination.FullName, dir.Name), recursive);
            }
        }
    }
}
