/*
 * Lets a user pair image folders with source files as feature entries, checks them and works out a
 * shared folder layout, then scans that layout to build batches for selection. StartAnalysis
 * validates Items and fills the Filter field with directories and flags. QueryData reads those
 * flags to pick one of four scans. Each scan pairs source paths with pictures through
 * FiltersPictures, and the resulting BatchModel list goes to BatchSelectViewModel. QueryData does
 * nothing until StartAnalysis has built a Filter, and ResetData clears it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd.Batch
  {
  public class FeatureBatchAddViewModel : ScreenEx
    {
    readonly DataType _DataType;

    /// <summary>
    /// Items starts empty; two default entries are added when the view first loads.
    /// </summary>
    public FeatureBatchAddViewModel(DataType dataType) {
      _DataType = dataType;
      Items     = new ObservableCollection<FeatureInfo>();
      }

    private DataType DataType => _DataType;

    /// <summary>
    /// Null until StartAnalysis reaches its group-wide checks; QueryData returns early while it is
    /// null.
    /// </summary>
    FilterCondition mFilter;
    ObservableCollection<FeatureInfo> mItems;
    string mNumberPixel;
    string mNumberSize;
    bool mIsShowFilter;

    FilterCondition Filter {
      get => mFilter;
      set => mFilter = value;
      }

    public ObservableCollection<FeatureInfo> Items {
      get => mItems;
      set => Set(ref mItems, value);
      }

    public string NumberPixel {
      get => mNumberPixel; 
      set => Set(ref mNumberPixel, value);
      }

    public string NumberSize {
      get => mNumberSize; 
      set => Set(ref mNumberSize, value);
      }

    public bool IsShowFilter {
      get => mIsShowFilter;
      set => Set(ref mIsShowFilter, value);
      }

    /// <inheritdoc />
    protected override void OnViewLoadedEx(bool isFirstLoadView, object view) {
      base.OnViewLoadedEx(isFirstLoadView, view);
      // Keeps a reload of the view from appending another pair of default entries.
      if (!isFirstLoadView)
        return;

      Items.Add(new FeatureInfo(DataType, "FeatureBatchAddViewModel.Items.Add1"));
      Items.Add(new FeatureInfo(DataType, "FeatureBatchAddViewModel.Items.Add2"));
      }

    public void ResetData()
      {
      // After this, QueryData does nothing until StartAnalysis runs again.
      IsShowFilter = false;
      Filter       = null;
      }

    public void StartAnalysis()
      {
      // Stops before any path checks when the connection check fails.
      if (!GlobalCache.IsSuccessConnectNas(this))
        return;

      var paths = new List<string>();
      var res   = new Dictionary<FeatureInfo, Tuple<string, string>>();
      for (var i = 0; i < Items.Count; i++) {
        var item = Items[i];
        // Entries with neither images nor sources are skipped. An entry with only one kind still
        // fails below, because its empty folder set trips the Any checks.
        if (!item.ImageItems.Any() && !item.SourceFileItems.Any())
          continue;

        // A missing source path aborts the whole analysis, not just this entry, and the paths
        // collected so far are discarded.
        foreach (var path in item.SourceFileItems.Select(t => (string)t.Data)) {
          if (File.Exists(path) || Directory.Exists(path)) {
            paths.Add(path);
            }
          else {
            GlobalInfo.Tip.ShowCenterTip(path + "FeatureBatchAddViewModel.MessageBoxEx.Show2");
            return;
            }
          }

        var title        = string.Format("FeatureBatchAddViewModel.String.Format1 {0}", i + 1);
        // Each entry must draw all its images from exactly one folder and all its sources from
        // exactly one folder. res then maps the entry to that (image folder, source folder) pair.
        var imageSources = item.ImageItems.Select(t => Path.GetDirectoryName(t.ImageUrl)).ToHashSet();
        if (!imageSources.Any()) {
          GlobalInfo.Tip.ShowCenterTip(title + "FeatureBatchAddViewModel.MessageBoxEx.Show3");
          return;
          }

        if (imageSources.Count > 1) {
          GlobalInfo.Tip.ShowCenterTip(title + "FeatureBatchAddViewModel.MessageBoxEx.Show8");
          return;
          }

        var imageNames = item.SourceFileItems.Select(t => Path.GetDirectoryName((string)t.Data)).ToHashSet();
        if (!imageNames.Any()) {
          GlobalInfo.Tip.ShowCenterTip(title + "FeatureBatchAddViewModel.MessageBoxEx.Show4");
          return;
          }

        if (imageNames.Count > 1) {
          GlobalInfo.Tip.ShowCenterTip(title + "FeatureBatchAddViewModel.MessageBoxEx.Show7");
          return;
          }

        res[item] = Tuple.Create(imageSources.First(), imageNames.First());
        }

      if (!res.Any()) {
        GlobalInfo.Tip.ShowCenterTip("FeatureBatchAddViewModel.MessageBoxEx.Show5");
        return;
        }

      Filter = new FilterCondition();

      // Image folders of all groups must match or share one parent. Example: images in root/g1 and
      // root/g2 give two folders, whose parents collapse to root, so ImageDir becomes root.
      var imageDirs = res.Values.Select(t => t.Item1).ToHashSet();
      if (imageDirs.Count > 1) {
        imageDirs = res.Values.Select(t => Path.GetDirectoryName(t.Item1)).ToHashSet();
        if (imageDirs.Count > 1) {
          GlobalInfo.Tip.ShowCenterTip("FeatureBatchAddViewModel.MessageBoxEx.Show6");
          return;
          }
        }

      // One shared source folder marks all sources as siblings, and Query3 or Query4 scans that
      // folder. Several folders with one common parent make that parent SourceDir without setting
      // IsAllPathsInOneDir. Query1 or Query2 then treats each of its subfolders as a group.
      var sourceDirs = res.Values.Select(t => t.Item2).ToHashSet();
      if (sourceDirs.Count == 1) {
        Filter.IsAllPathsInOneDir = true;
        }
      else if (sourceDirs.Count > 1) {
        sourceDirs = res.Values.Select(t => Path.GetDirectoryName(t.Item2)).ToHashSet();
        if (sourceDirs.Count > 1) {
          GlobalInfo.Tip.ShowCenterTip("FeatureBatchAddViewModel.MessageBoxEx.Show1");
          return;
          }
        }

      // Sources are split into recognised data files, archives and folders. Data files may not be
      // mixed with the other two kinds, and IsSingleFile is set only when data files are present.
      var sourceFileItems = Misc.GetCommonData(DataType, false, paths.ToArray());
      var archiveItems    = FileDropUtil.GetCompressFiles(false, paths);
      var dirItems        = paths.Where(Directory.Exists).ToList();
      if (sourceFileItems.Any()) {
        if (archiveItems.Any() || dirItems.Any()) {
          GlobalInfo.Tip.ShowCenterTip("FeatureBatchAddViewModel.MessageBoxEx.Show9");
          return;
          }

        Filter.IsSingleFile = true;
        }

      Filter.IsManyGroup     = res.Count > 1;
      Filter.ImageDir        = imageDirs.First();
      Filter.SourceDir       = sourceDirs.First();
      // When images sit in the same folder as sources, the scans look for pictures beside each
      // source instead of in ImageDir.
      Filter.IsPicWithSource = imageDirs.First() == sourceDirs.First();
      // With a single group, the folder holding the first source becomes SourceDir when it holds
      // more than one item of that kind, so its siblings are scanned too. Example: a source file
      // beside two other data files gives a count of 3, so that folder is scanned.
      if (!Filter.IsManyGroup) {
        if (sourceFileItems.Any()) {
          var sourceDir = Path.GetDirectoryName(sourceFileItems.First());
          if (Misc.GetCommonData(DataType, false, Directory.GetFiles(sourceDir, "*", SearchOption.TopDirectoryOnly)).Count > 1) {
            Filter.SourceDir          = sourceDir;
            Filter.IsAllPathsInOneDir = true;
            }
          }
        else if (archiveItems.Any()) {
          var sourceDir = Path.GetDirectoryName(archiveItems.First());
          if (Misc.GetOtherFileList(sourceDir, true).Count > 1) {
            Filter.SourceDir          = sourceDir;
            Filter.IsAllPathsInOneDir = true;
            }
          }
        else if (dirItems.Any()) {
          var sourceDir = Path.GetDirectoryName(dirItems.First());
          if (ExtractEx.GetFilesInfos(DataType, Directory.GetDirectories(sourceDir, "*", SearchOption.TopDirectoryOnly)).Count > 1) {
            Filter.SourceDir          = sourceDir;
            Filter.IsAllPathsInOneDir = true;
            }
          }

        // A single group lifts the name-length limit to int.MaxValue, so the loop below cannot
        // change it and FiltersPictures applies no name-length cut.
        Filter.ImgNameMaxLength = int.MaxValue;
        }

      // With several groups, the limit is raised to the longest image file name across all
      // entries. Here the name includes its extension, while FiltersPictures measures names
      // without it.
      var images = new List<ImageInfo>();
      Items.ForEachEx(t => images.AddRange(t.ImageItems));
      foreach (var image in images) {
        var length = new FileInfo(image.ImageUrl).Name.CalculateLength();
        if (length > Filter.ImgNameMaxLength)
          Filter.ImgNameMaxLength = length;
        }

      // The filter panel is shown only after every check above has passed.
      IsShowFilter = true;
      }

    /// <summary>
    /// async void, so callers get no task; the dialog is awaited only after every scan has
    /// finished.
    /// </summary>
    public async void QueryData() {
      if (Filter == null)
        return;

      // IsAllPathsInOneDir picks Query3/Query4 over Query1/Query2, and IsSingleFile picks
      // Query4/Query2. IsPicWithSource passes null, so each scan lists pictures near every source
      // instead of using one list from ImageDir.
      var batchModels = new List<BatchModel>();
      if (Filter.IsAllPathsInOneDir) {
        if (Filter.IsPicWithSource) {
          if (Filter.IsSingleFile)
            batchModels.AddRange(Query4(null));
          else
            batchModels.AddRange(Query3(null));
          }
        else {
          var pics = Misc.GetPicList(Filter.ImageDir, false);
          if (Filter.IsSingleFile)
            batchModels.AddRange(Query4(pics));
          else
            batchModels.AddRange(Query3(pics));
          }
        }
      else if (Filter.IsPicWithSource) {
        if (Filter.IsSingleFile)
          batchModels.AddRange(Query2(null));
        else
          batchModels.AddRange(Query1(null));
        }
      else {
        var pics = Misc.GetPicList(Filter.ImageDir, false);
        if (Filter.IsSingleFile)
          batchModels.AddRange(Query2(pics));
        else
          batchModels.AddRange(Query1(pics));
        }

      await BatchSelectViewModel.Show(DataType, batchModels);
      }

    /// <summary>
    /// Treats each subfolder of SourceDir as one group and yields at most one BatchModel per group.
    /// Only groups with child folders count. Those child folders are read by ExtractEx, or through
    /// CheckFileExistAccordingDir(false) when ExtractEx recognises none.
    /// </summary>
    public List<BatchModel> Query1(List<string> pics) {
      var codes = new List<BatchModel>();
      foreach (var singleDir in Directory.GetDirectories(Filter.SourceDir, "*", SearchOption.TopDirectoryOnly)) {
        var files = Directory.GetDirectories(singleDir, "*", SearchOption.TopDirectoryOnly);
        if (files.Any()) {
          var        dirSet   = new HashSet<string>();
          var        imgSet   = new HashSet<string>();
          List<string> picList = pics ?? Misc.GetPicList(singleDir, true);
          var        data     = ExtractEx.GetFilesInfos(DataType, files);
          if (data.Any()) {
            foreach (var info in data) {
              dirSet.Add(info.Item1);
              // Besides each data path, the other files in its folder join the group's set. The
              // HashSets drop duplicates when entries share a folder.
              dirSet.AddRange(Misc.GetOtherFileList(Path.GetDirectoryName(info.Item1), true));
              // Item2 of each entry supplies the fallback names used when no picture is selected.
              imgSet.AddRange(FiltersPictures(picList, Path.GetFileNameWithoutExtension(info.Item1), info.Item2.ToArray()));
              }
            }
          else {
            foreach (var zipInfo in Misc.CheckFileExistAccordingDir(false, files)) {
              dirSet.Add(zipInfo.Item1);
              imgSet.AddRange(FiltersPictures(picList, Path.GetFileNameWithoutExtension(zipInfo.Item1), null));
              }
            }

          // Groups that produced no path are dropped. The third BatchModel argument is an empty
          // string in every scan here.
          if (dirSet.Any()) codes.Add(new(dirSet.ToList(), imgSet.ToList(), ""));
          }
        }
      return codes;
      }

    /// <summary>
    /// Builds one BatchModel per subfolder of SourceDir, holding every resource path GetResPaths
    /// finds there. When pics is null, each path's own folder is listed, so the picture list is
    /// rebuilt per path.
    /// </summary>
    public List<BatchModel> Query2(List<string> pics) {
      var codes = new List<BatchModel>();
      foreach (var singleDir in Directory.GetDirectories(Filter.SourceDir, "*", SearchOption.TopDirectoryOnly)) {
        var datas = KuCommonLibrary.PathUtil.GetResPaths(DataType, new[] { singleDir });
        if (datas.Any()) {
          var       imgSet = new HashSet<string>();
          List<string> picList;
          foreach (var data in datas) {
            picList = pics ?? Misc.GetPicList(Path.GetDirectoryName(data), true);
            imgSet.AddRange(FiltersPictures(picList, Path.GetFileNameWithoutExtension(data), new[] { data }));
            }
          codes.Add(new(datas, imgSet.ToList(), ""));
          }
        }
      return codes;
      }

    /// <summary>
    /// Yields one BatchModel per source rather than per group. Child folders are mapped by both
    /// helpers, and GetFilesInfos runs second, so its entry replaces the other for the same key.
    /// </summary>
    public List<BatchModel> Query3(List<string> pics) {
      var codes = new List<BatchModel>();
      foreach (var singleDir in Directory.GetDirectories(Filter.SourceDir, "*", SearchOption.TopDirectoryOnly)) {
        var picList = pics ?? Misc.GetPicList(singleDir, true);

        var files = Directory.GetDirectories(singleDir, "*", SearchOption.TopDirectoryOnly);
        if (files.Any()) {
          var dic = new Dictionary<string, List<string>>();
          Misc.CheckFileExistAccordingDir(false, files.ToArray()).ForEachEx(t => dic[t.Item1] = t.Item2);
          ExtractEx.GetFilesInfos(DataType, files).ForEachEx(t => dic[t.Item1]               = t.Item2);

          foreach (var pair in dic) {
            var imgSet = FiltersPictures(picList, Path.GetFileNameWithoutExtension(pair.Key), pair.Value.ToArray());
            codes.Add(new(new List<string>() { pair.Key }, imgSet.ToList(), ""));
            }
          }

        // Items found directly in the subfolder itself also become single-path batches. A null
        // first result yields no items.
        foreach (var file in Misc.CheckFileExistAccordingDir(true, singleDir).FirstOrDefault()?.Item2 ?? new()) {
          var imgSet = FiltersPictures(picList, Path.GetFileNameWithoutExtension(file), null);
          codes.Add(new(new List<string>() { file }, imgSet.ToList(), ""));
          }
        }
      return codes;
      }

    /// <summary>
    /// Only the top level of SourceDir is searched, and each resource path becomes its own batch
    /// with itself as the fallback name.
    /// </summary>
    public List<BatchModel> Query4(List<string> pics) {
      var codes = new List<BatchModel>();

      var allPathList = KuCommonLibrary.PathUtil.GetResPaths(DataType, Directory.GetFiles(Filter.SourceDir, "*", SearchOption.TopDirectoryOnly))
                                 .ToList();
      foreach (var x in allPathList) {
        var imgSet  = new HashSet<string>();
        var picList = pics ?? Misc.GetPicList(Path.GetDirectoryName(x), true);
        imgSet.AddRange(FiltersPictures(picList, Path.GetFileNameWithoutExtension(x), new[] { x }));
        codes.Add(new(new List<string>() { x }, imgSet.ToList(), ""));
        }
      return codes;
      }

    /// <summary>
    /// Ranks candidate pictures for one source. An exact name match goes to the front, a name
    /// similarity of 0.75 or more is appended, and any other picture is kept only if its name is no
    /// longer than ImgNameMaxLength and it passes the pixel and byte limits. An empty or
    /// non-integer NumberPixel or NumberSize counts as 0, which is no limit.
    /// </summary>
    private List<string> FiltersPictures(List<string> picList, string source, params string[] maxFiles) {
      int.TryParse(NumberPixel, out var number);
      int.TryParse(NumberSize, out var size);
      var ret    = new List<string>();
      foreach (var file in picList) {
        var withoutExtension = Path.GetFileNameWithoutExtension(file);
        // Inserting at index 0 means that with several exact matches, the last one found ends up
        // first.
        if (source == withoutExtension) {
          ret.Insert(0, file);
          }
        else if (CompareHelper.Levenshtein(withoutExtension, source) >= 0.75m) {
          ret.Add(file);
          }
        else if (Filter.ImgNameMaxLength >= withoutExtension.CalculateLength()) {
          var imgSize = ImageHelper.GetPixel(file);
          // A picture is dropped only when both sides are below NumberPixel. With 500, a 400x600
          // picture stays and a 400x300 one goes. NumberSize is a minimum length in bytes.
          if (!(imgSize.Width < number && imgSize.Height < number)) {
            if (new FileInfo(file).Length >= size) ret.Add(file);
            }
          }
        }

      // When no picture is chosen, the bare file names of maxFiles are returned instead; a null
      // maxFiles yields an empty list.
      if (!ret.Any()) {
        foreach (var maxFile in maxFiles ?? Array.Empty<string>()) {
          var name = Path.GetFileName(maxFile);
          if (!string.IsNullOrWhiteSpace(name)) ret.Add(name);
          }
        }

      return ret;
      }
    }
  }
