/*
 * Copies, compresses or extracts a resource's renderer archives into an output folder and records
 * on each `RendererPath` how the result is stored. It runs once per renderer in the dictionary
 * that has paths. The renderer's show/choice flags pick a branch for either several archives or a
 * single one. When `isCopy` is false, no files are touched and only the `RendererPath` entries in
 * `dic` are updated. `OnePathCopyToOneFolder` and `CopyCompressedSubDirToParent` are helpers
 * shared by several branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using Aliyun.OSS;
using LocalManagement.Enums;
using System.Windows;
using IoPath = System.IO.Path;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    /// <summary>
    /// 单个资源的添加
    /// </summary>
    public partial class SingleAddViewModel:ScreenEx
    {
        /// <summary>
        /// Works through side effects only: it fills in `StructType`, `CompressExt` and
        /// `MaxVersions` on the `RendererPath` values of `dic`, and writes files under `rootDir`
        /// when `isCopy` is true.
        /// </summary>
        public static void CopyFiles(Dictionary<RendererInfo, RendererPath> dic,bool isCopy, string rootDir = null, string resId = null, DataType dataType = DataType.FbxMaterialAnim, CopyMapsType copyMapsType = CopyMapsType.DontCopy, string textureDir = null)
        {
            // These two data types return before anything is copied, so their `RendererPath`
            // entries are left unchanged.
            if(dataType == DataType.TranslateText || dataType == DataType.SoundEffect)
            {
                return;
            }
            // Takes the first entry for this data type; `First()` throws if the sequence is empty.
            var sourceFile = ConstUtil.GetDataSourceFile(dataType).First();
            // Renderers with an empty `Paths` list are skipped entirely, and their `RendererPath`
            // entries stay untouched.
            var rendererInfos = dic.Keys.Where(t => t.Paths.Any()).ToList();
            var isMultiFolder = rendererInfos.Count > 1;
            foreach (var r in rendererInfos)
            {
                var rendererPath = dic[r];
                var dir = rootDir;
                if (isCopy)
                {
                    // With several renderers, each gets its own subfolder named from its number,
                    // for example `rootDir\1_分段` and `rootDir\2_分段`. A single renderer writes
                    // straight into `rootDir`.
                    dir = isMultiFolder ? IoPath.Combine(rootDir, $"{rendererPath.Number}_分段") : rootDir;
                    KuCommonLibrary.CommonHelper.CreateFolder(dir);
                }

                // Several archives take the multi-path branch; a single archive takes the else
                // branch.
                if (r.Paths.Count > 1)
                {
                    #region 多个压缩包
                    // The compress and decompress blocks are checked independently. If both flags
                    // are set, the decompress block runs second, and its `StructType` is the one
                    // that remains.
                    if (r.IsShowCompress)
                    {
                        if (r.IsCompress)
                        {
                            if (isCopy)
                            {
                                // The archive is named after `resId`, for example resId `A123`
                                // gives `A123.zip` inside `dir`.
                                var file = IoPath.Combine(dir, IoPath.ChangeExtension(resId, "zip"));
                                if (copyMapsType == CopyMapsType.CopyZip)
                                {
                                    IOUtil.ZipCompressDirectory(file, r.Paths.Select(t=>t.Path).ToArray());
                                }
                                else
                                {
                                    // The archives are first laid out as folders. Those outputs
                                    // are zipped into the single package and then deleted, so only
                                    // the zip remains.
                                    var outputFiles = OnePathCopyToOneFolder(r, dir, sourceFile, copyMapsType, textureDir);
                                    IOUtil.ZipCompressDirectory(file, outputFiles.ToArray());
                                    outputFiles.ForEachEx(t =>
                                    {
                                        FileUtil.TryDeleteDirectory(t, true, true);
                                    });
                                }
                            }

                            rendererPath.CompressExt = "zip";
                            rendererPath.StructType = StructType.CompressPackage;
                        }
                        else
                        {
                            if (isCopy)
                            {
                                OnePathCopyToOneFolder(r, dir, sourceFile, copyMapsType, textureDir);
                            }

                            rendererPath.StructType = StructType.Folder;
                        }
                    }

                    if (r.IsShowDecompress)
                    {
                        if (r.IsDecompress)
                        {
                            if (isCopy)
                            {
                                // Collects distinct `MaxVersion` values across all extracted
                                // archives.
                                var hashSet = new HashSet<string>();
                                foreach (var pathInfo in r.Paths)
                                {
                                    var path = pathInfo.Path;
                                    // Each archive extracts into a folder named after its file
                                    // name without extension, for example `part1.zip` goes to
                                    // `dir\part1\`.
                                    var targetDir = $"{dir}\\{IoPath.GetFileNameWithoutExtension(path)}\\";
                                    KuCommonLibrary.CommonHelper.CreateFolder(targetDir);
                                    if (IOUtil.UnZipFile(path, targetDir))
                                    {
                                        var files = ConstUtil.GetDataSourceFile(dataType, targetDir).Select(t=>new PathInfo(t)).ToList();
                                        hashSet.AddRange(files.Select(t=>t.MaxVersion));
                                    }
                                    // Runs even when `UnZipFile` reports failure. Only the version
                                    // collection depends on success.
                                    CopyCompressedSubDirToParent(targetDir, sourceFile, copyMapsType, textureDir);
                                }

                                if (hashSet.Any())
                                {
                                    // For example, versions `{2, 3}` become `2,3`. If nothing was
                                    // collected, any existing `MaxVersions` value is kept.
                                    rendererPath.MaxVersions = string.Join(",", hashSet);
                                }
                            }

                            rendererPath.StructType = StructType.Folder;
                        }
                        else
                        {
                            if (isCopy)
                            {
                                var targetPath = IoPath.Combine(dir, IoPath.ChangeExtension(resId, "zip"));
                                // Here the archives themselves are packed as they are into one
                                // zip.
                                IOUtil.ZipCompressDirectory(targetPath, r.Paths.Select(t => t.Path).ToArray());
                            }

                            rendererPath.CompressExt = "zip";
                            rendererPath.StructType = StructType.CompressPackage;
                        }
                    }
                    #endregion
                }
                else
                {
                    // `Paths` is non-empty here, because of the filter above, and has exactly one
                    // entry.
                    var path = r.Paths.First().Path;
                    if (r.IsShowCompress)
                    {
                        if (r.IsCompress)
                        {
                            if (isCopy)
                            {
                                // Snapshots the top-level files already in `dir`. This lets the
                                // later filter pick out only the files this step produced.
                                var excludedNames = Directory.GetFiles(dir, "*");
                                // EndsWith here ignores case, so only ".zip" or ".rar" paths
                                // are copied or extracted; anything else adds nothing.
                                if (path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                                {
                                    // `File.Copy` without the overwrite flag throws if a file with
                                    // that name already exists in `dir`.
                                    File.Copy(path, $@"{dir}\{Path.GetFileName(path)}");
                                }
                                else if (path.EndsWith(".rar", StringComparison.OrdinalIgnoreCase))
                                {
                                    ZipUtil.UnzipRar(path, dir);
                                }
                                CopyCompressedSubDirToParent(dir, sourceFile, copyMapsType, textureDir);
                                // The list is taken before the new zip is written, so the zip is
                                // not among the files packed into it or deleted afterwards.
                                var outputFiles = Directory.GetFiles(dir, "*").Where(t => !excludedNames.Contains(t)).ToArray();
                                IOUtil.ZipCompressDirectory(IoPath.Combine(dir, IoPath.ChangeExtension(resId, "zip")), outputFiles);
                                // Removes the loose files once they are inside the package,
                                // leaving the zip and any files that were there before.
                                outputFiles.ForEachEx(t => FileUtil.TryDeleteFile(t, false, true));
                            }

                            rendererPath.CompressExt = "zip";
                            rendererPath.StructType = StructType.CompressPackage;
                        }
                        else
                        {
                            if (isCopy)
                            {
                                if (path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                                {
                                    File.Copy(path, $@"{dir}\{Path.GetFileName(path)}");
                                }
                                else if (path.EndsWith(".rar", StringComparison.OrdinalIgnoreCase))
                                {
                                    ZipUtil.UnzipRar(path, dir);
                                }

                                CopyCompressedSubDirToParent(dir, sourceFile, copyMapsType, textureDir);
                            }

                            rendererPath.StructType = StructType.Folder;
                        }
                    }
                    if (r.IsShowDecompress)
                    {
                        if (r.IsDecompress)
                        {
                            if (isCopy)
                            {
                                // Extracts straight into `dir`, with no per-archive subfolder,
                                // since there is only one archive.
                                var isUnzipSuccess = IOUtil.UnZipFile(path, dir);
                                if (isUnzipSuccess)
                                {
                                    var outputFiles = ConstUtil.GetDataSourceFile(dataType, dir).Select(t=>new PathInfo(t)).ToList();
                                    // Unlike the multi-archive branch, this assigns even when no
                                    // data files are found, which yields an empty string.
                                    rendererPath.MaxVersions = string.Join(",",outputFiles.Select(t=>t.MaxVersion));
                                }
                                CopyCompressedSubDirToParent(dir, sourceFile, copyMapsType, textureDir);
                            }

                            rendererPath.StructType = StructType.Folder;
                        }
                        else
                        {
                            if (isCopy)
                            {
                                // Keeps the source extension under the `resId` name, for example
                                // `A123` with `x.rar` gives `A123.rar`.
                                var newPath = IoPath.Combine(dir, IoPath.ChangeExtension(resId, Path.GetExtension(path)));
                                File.Copy(path, newPath);
                            }

                            // `Path.GetExtension` includes the dot, so this stores `.rar` or
                            // `.zip`, while the other branches store `zip` without a dot.
                            rendererPath.CompressExt = Path.GetExtension(path);
                            rendererPath.StructType = StructType.CompressPackage;
                        }
                    }
                }
            }
        }
    }
}
