/*
 * Turns export-to-file requests into one shared `Options` message that describes snapshot, stream,
 * common and per-camera source settings. `MapSnapshotSettings` and `MapStreamSettings` replace
 * `Options.Snapshot` and `Options.Stream` on each call. `MapCommonSettings` and
 * `MapSourceSettings` append to `Options` instead. Most settings are added as separate
 * single-field entries rather than one combined record. The two archive bound fields persist
 * across `MapSourceSettings` calls, so the archive start can only move earlier and the end only
 * later for the life of the builder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using Norvivio.Bl.Mmexport;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Export
{
	public class ExportOptionsBuilder
	{
		/// <summary>
		/// These start at opposite extremes so the first Min/Max comparison simply takes the first
		/// selection's bounds.
		/// </summary>
		private DateTime _archiveBegin = DateTime.MaxValue;
		private DateTime _archiveEnd = DateTime.MinValue;

		public Options Options { get; } = new Options();

		/// <summary>
		/// Picks PDF or JPEG output from the file format. When a snapshot image is supplied, it is
		/// embedded as JPEG bytes stamped with the selection begin. PDF output also receives layout
		/// and placement settings.
		/// </summary>
		public void MapSnapshotSettings(IExportToFileRequest exportRequest)
		{
			var pdf = exportRequest.FileFormat == EOutputFormat.PDF;
			Options.Snapshot = new SnapshotType
			{
				Format = pdf ? SnapshotType.Types.EFormat.Pdf : SnapshotType.Types.EFormat.Jpeg
			};

			if (exportRequest.SnapshotImage != null)
			{
				// `Save` leaves the stream at its end; `ByteString.FromStream` reads from the
				// current position, so resetting `Position` to 0 is what keeps the image bytes
				// from being empty.
				var memoryStream = new MemoryStream();
				exportRequest.SnapshotImage.Save(memoryStream, ImageFormat.Jpeg);
				// The request gives up its image here: it is disposed and cleared, so a later call
				// on the same request embeds no snapshot.
				exportRequest.SnapshotImage.Dispose();
				exportRequest.SnapshotImage = null;
				memoryStream.Position = 0;
				var tryFromArchive = DependencyInjector.
					ServiceLocator.GetInstance<IBusinessLayerProvider>().
					MainConfigurationManager.UIOptions.LiveSnapshotExportFromArchive;
				Options.Snapshot.Settings.Add(new SnapshotSetting
				{
					Snapshot = new ExternalFrame
					{
						Timestamp = exportRequest.CurrentSelection.Begin.ToUtcTimestamp(),
						Image = Google.Protobuf.ByteString.FromStream(memoryStream),
						TryFromArchive = tryFromArchive
					}
				});
			}

			if (!pdf)
				return;

			// The switch throws `InvalidOperationException` for any layout other than `Portrait`
			// or `Album`; `Album` maps to landscape.
			Options.Snapshot.Settings.Add(new SnapshotSetting
			{
				PdfLayout = exportRequest.CommonExportSettings.PdfLayout switch
				{
					DRAREREX.Framework.UI.Utility.EPdfLayout.Portrait => Norvivio.Bl.Mmexport.EPdfLayout.PlPortrait,
					DRAREREX.Framework.UI.Utility.EPdfLayout.Album => Norvivio.Bl.Mmexport.EPdfLayout.PlLandscape,
					_ => throw new InvalidOperationException()
				}
			});
			Options.Snapshot.Settings.Add(new SnapshotSetting
			{
				SnapshotPlace = positionToViewArea(exportRequest.CommonExportSettings.PdfSnapshotPosition)
			});
			Options.Snapshot.Settings.Add(new SnapshotSetting
			{
				CommentPlace = positionToViewArea(exportRequest.CommonExportSettings.PdfCommentPosition)
			});
			Options.Snapshot.Settings.Add(new SnapshotSetting
			{
				TimestampPlace = positionToViewArea(exportRequest.CommonExportSettings.PdfTimestampPosition)
			});
		}

		/// <summary>
		/// Formats outside EXE, AXV, AVI and MP4 leave `Format` at its default. Frame, codec,
		/// quality, time-lapse and audio settings are added only when the request carries user
		/// export settings.
		/// </summary>
		public void MapStreamSettings(IExportToFileRequest exportRequest)
		{
			Options.Stream = new StreamType();
			switch (exportRequest.FileFormat)
			{
				case EOutputFormat.EXE:
					Options.Stream.Format = StreamType.Types.EFormat.Exe;
					break;

				case EOutputFormat.AXV:
					Options.Stream.Format = StreamType.Types.EFormat.Native;
					// A password setting is added only for AXV and only when the password is
					// non-empty.
					if (!string.IsNullOrEmpty(exportRequest.Password))
					{
						Options.Stream.Settings.Add(new StreamSetting
						{
							Password = exportRequest.Password
						});
					}
					break;

				case EOutputFormat.AVI:
					Options.Stream.Format = StreamType.Types.EFormat.Avi;
					break;

				case EOutputFormat.MP4:
					Options.Stream.Format = StreamType.Types.EFormat.Mp4;
					break;
			}

			if (!(exportRequest.ExportSettings is IExportUserSettings exportUserSettings))
				return;

			Options.Stream.Settings.Add(new StreamSetting
			{
				FrameFrequency = exportUserSettings.FrameFrequency
			});

			// Matching is case-sensitive: "h264" maps to `H264`, but "H264" or any unknown string
			// falls back to `Default`.
			var eVideoCodec = exportUserSettings.VideoCodec switch
			{
				"h264" => EVideoCodec.H264,
				"MJPEG" => EVideoCodec.Mjpeg,
				"MPEG4" => EVideoCodec.Mpeg4,
				_ => EVideoCodec.Default
			};

			Options.Stream.Settings.Add(new StreamSetting
			{
				VideoQuality = exportUserSettings.VideoCodecQuality
			});

			Options.Stream.Settings.Add(new StreamSetting
			{
				VideoCodec = eVideoCodec
			});

			Options.Stream.Settings.Add(new StreamSetting
			{
				TimeLapse = new Norvivio.Bl.Mmexport.TimeLapse
				{
					Fps = exportUserSettings.Fps,
					Speed = exportUserSettings.Speed
				}
			});

			// No setting is added when audio is included; rejection is signalled only by the
			// presence of `RejectAudio`.
			if (!exportUserSettings.IncludeAudio)
			{
				Options.Stream.Settings.Add(new StreamSetting
				{
					RejectAudio = true
				});
			}
		}

		public void MapCommonSettings(IExportToFileRequest exportRequest)
		{
			Options.Settings.Add(new CommonSetting
			{
				Comment = exportRequest.Notes
			});
			var bookmarkMarkers = false;
			switch (exportRequest.ExportSettings)
			{
				case IExportUserSettings exportUserSettings:
					// Casting to ulong before multiplying keeps the product out of int range; for
					// example 4096 MB gives 4,294,967,296 bytes. Quick-export settings leave
					// `MaxFileSize` untouched.
					Options.MaxFileSize = (ulong)exportUserSettings.MaxFileSizeInMb * 1024 * 1024;
					bookmarkMarkers = exportUserSettings.AddBookmarkMarkers;
					break;

				case IQuickExportSettings quickExportSettings:
					bookmarkMarkers = quickExportSettings.AddBookmarkMarkers;
					break;
			}

			Options.Settings.Add(new CommonSetting
			{
				HighlightAreas = bookmarkMarkers
			});

			// The timestamp pattern comes from the current thread's culture plus a trailing "%Q",
			// then is translated to percent tokens; en-US "M/d/yyyy h:mm:ss tt %Q" becomes
			// "%m/%d/%Y %l:%M:%S %p %Q".
			var dateTimeFormat = global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
			Options.Settings.Add(new CommonSetting
			{
				TimestampFormat = convertDateTimeFormat($"{dateTimeFormat.ShortDatePattern} {dateTimeFormat.LongTimePattern} %Q")
			});

			var color = exportRequest.ExportSettings.TextColor;
			Options.Settings.Add(new CommonSetting
			{
				TextColor = new ColorInfo
				{
					Alpha = ColorHelper.PackColorGradation(color.A),
					Red = ColorHelper.PackColorGradation(color.R),
					Green = ColorHelper.PackColorGradation(color.G),
					Blue = ColorHelper.PackColorGradation(color.B)
				}
			});

			var font = exportRequest.ExportSettings.TextFont;
			Options.Settings.Add(new CommonSetting
			{
				Font = new FontInfo
				{
					Size = font.Size,
					Face = font.Name,
					Style = (int)font.Style
				}
			});

			// Live channels never get masking; otherwise masking is on when either `ApplyMask` or
			// `UnmaskObjects` is set.
			Options.Settings.Add(new CommonSetting
			{
				ApplyMask = !exportRequest.IsLiveChannel && (exportRequest.ApplyMask || exportRequest.UnmaskObjects)
			});

			Options.Settings.Add(new CommonSetting
			{
				InvertMask = !exportRequest.IsLiveChannel && exportRequest.InvertMask
			});

			var subtitleInfo = exportRequest.ExportSettings.SubtitleCast;
			// For the default format and PDF, a modified `SubtitleInfo` built from the request's
			// subtitle settings forces both modes always-on. Live channels then drop system info,
			// and PDF drops the date-time entry.
			if (exportRequest.FileFormat.In(default(EOutputFormat), EOutputFormat.PDF))
			{
				subtitleInfo = new SubtitleInfo(exportRequest.ExportSettings.SubtitleCast)
				{
					CommonInfoMode = SubtitleInfo.Types.EMethod.AlwaysOn,
					StreamDataMode = SubtitleInfo.Types.EMethod.AlwaysOn
				};
				if (exportRequest.IsLiveChannel)
				{
					subtitleInfo.Details.Remove(SubtitleInfo.Types.EEntity.SystemInfo);
				}

				if (exportRequest.FileFormat == EOutputFormat.PDF)
				{
					subtitleInfo.Details.Remove(SubtitleInfo.Types.EEntity.DateTime);
				}
			}

			// If every detail was removed, or none was set, no subtitle setting is emitted at all.
			if (subtitleInfo.Details.Any())
			{
				Options.Settings.Add(new CommonSetting
				{
					SubtitleCast = subtitleInfo
				});
			}
		}

		/// <summary>
		/// Each request becomes either an archive source, when it has archives, or a live source.
		/// Archive requests for a camera name already present are merged into that source rather
		/// than added again. The timeline ranges collected in the local list during this call
		/// replace that source's mask.
		/// </summary>
		public void MapSourceSettings(ICameraAdapter cameraAdapter, IEnumerable<IExportToFileRequest> exportRequests)
		{
			var archiveSourceTimelineMask = new List<DRAREREX.Framework.Utility.TimeRange>();
			foreach (var exportRequest in exportRequests)
			{
				var sourceSetting = buildSourceSettings(exportRequest);
				if (exportRequest.Archives != null)
				{
					Options.Archive ??= new ArchiveMode();
					// The archive span is the union of all selections; for example, selections
					// 10:00–10:05 and 09:50–09:55 give a start of 09:50 and an end of 10:05.
					_archiveBegin = MathHelper.Min(_archiveBegin, exportRequest.CurrentSelection.Begin);
					_archiveEnd = MathHelper.Max(_archiveEnd, exportRequest.CurrentSelection.End);
					Options.Archive.StartTimestamp = _archiveBegin.ToUtcTimestamp();
					// The end timestamp is written only for video-fragment requests; otherwise
					// only the start is set.
					if (exportRequest.IsVideoFragment)
					{
						Options.Archive.EndTimestamp = _archiveEnd.ToUtcTimestamp();
					}

					var archiveSource =
						Options.Archive.Sources.FirstOrDefault(x => x.Origin == cameraAdapter.Name);

					if (archiveSource != null)
					{
						mergeTimeRangeToTimelineMask(exportRequest.CurrentSelection, archiveSourceTimelineMask);
						// `Except` appends only storage names not already listed, and also drops
						// repeats among the new names.
						archiveSource.Storages.AddRange(
							exportRequest.Archives
								.Select(x => x.Name)
								.Except(archiveSource.Storages));

						archiveSource.TimelineMask.Clear();
						archiveSource.TimelineMask.AddRange(archiveSourceTimelineMask.Select(createTimeRange));
					}
					else
					{
						archiveSourceTimelineMask.Add(exportRequest.CurrentSelection);
						Options.Archive.Sources.Add(makeArchiveExportSource(
							cameraAdapter,
							exportRequest.Archives,
							sourceSetting,
							createTimeRange(exportRequest.CurrentSelection),
							exportRequest.TrackDetectors,
							exportRequest.ExportMaskFilter)
						);
					}

					// Skips the live branch, so a request with archives never produces a live
					// source.
					continue;
				}

				Options.Live ??= new LiveMode();
				Options.Live.Sources.Add(makeLiveExportSource(cameraAdapter, sourceSetting));
			}
		}

		/// <summary>
		/// Collects the per-source settings for one request as separate entries. Text background
		/// color is always present; crop, mask, fisheye and resolution entries appear only when
		/// their inputs apply.
		/// </summary>
		private IEnumerable<SourceSetting> buildSourceSettings(IExportToFileRequest request)
		{
			var sourceSetting = new List<SourceSetting>();
			// An empty export area means the full frame, so no crop setting is added.
			if (!request.ExportArea.IsEmpty)
			{
				sourceSetting.Add(new SourceSetting { CropArea = positionToViewArea(request.ExportArea) });
			}

			if (!request.IsLiveChannel)
			{
				// Masks are used only for archive channels; every polygon goes into a single
				// `MaskSpace` setting, one `SimplePolygon` per mask.
				if (request.ExportMask != null && request.ExportMask.Any())
				{
					var maskSpace = new SourceSetting { MaskSpace = new MaskSpace() };
					foreach (var mask in request.ExportMask)
					{
						var simplePolygon = new Norvivio.Bl.Primitive.SimplePolygon();
						simplePolygon.Points.AddRange(
							mask.Select(oo => new Norvivio.Bl.Primitive.Point(oo))
						);
						maskSpace.MaskSpace.Space.Add(simplePolygon);
					}

					sourceSetting.Add(maskSpace);
				}
			}

			if (request.FisheyeZoomInfo != null)
			{
				// Display mode and camera placement are cast by numeric value, so both enum types
				// must keep matching underlying values.
				sourceSetting.Add(new SourceSetting { FisheyeInfo = new Norvivio.Bl.Mmexport.FisheyeInfo

				{ Fov = request.FisheyeZoomInfo.Value.FOV,
					Pan = request.FisheyeZoomInfo.Value.Pan,
					Tilt = request.FisheyeZoomInfo.Value.Tilt,
					DisplayMode = (Norvivio.Bl.Mmexport.EFisheyeDisplay)request.FisheyeZoomInfo.Value.DisplayMode,
					Left = request.FisheyeZoomInfo.Value.FisheyePlace.Left,
					Top = request.FisheyeZoomInfo.Value.FisheyePlace.Top,
					Right = request.FisheyeZoomInfo.Value.FisheyePlace.Right,
					Bottom = request.FisheyeZoomInfo.Value.FisheyePlace.Bottom,
					DestHeight = request.FisheyeZoomInfo.Value.Height,
					DestWidth = request.FisheyeZoomInfo.Value.Width,
					ViewAngle = request.FisheyeZoomInfo.Value.ViewAngle,
					CameraLens = request.FisheyeZoomInfo.Value.CameraLens,
					CameraPlace = (Norvivio.Bl.Mmexport.ECameraPlace)request.FisheyeZoomInfo.Value.CameraPlace
				}
				});
			}

			// Цвет подложки текста
			var color = request.ExportSettings.TextBackgroundColor;
			sourceSetting.Add(new SourceSetting
			{
				TextPlaceColor = new ColorInfo
				{
					Alpha = ColorHelper.PackColorGradation(color.A),
					Red = ColorHelper.PackColorGradation(color.R),
					Green = ColorHelper.PackColorGradation(color.G),
					Blue = ColorHelper.PackColorGradation(color.B)
				}
			});

			// Resolution is only known for user export settings; quick exports omit it.
			if (request.ExportSettings is IExportUserSettings exportUserSettings)
			{
				sourceSetting.Add(new SourceSetting
				{
					Resolution = exportUserSettings.VideoResolution
				});
			}
			return sourceSetting;
		}

		private Norvivio.Bl.Primitive.TimeRange createTimeRange(DRAREREX.Framework.Utility.TimeRange timeRange)
		{
			return new Norvivio.Bl.Primitive.TimeRange
			{
				BeginTime = timeRange.Begin.ToUtcTimestamp(),
				EndTime = timeRange.End.ToUtcTimestamp()
			};
		}

		/// <summary>
		/// Merges a range into the list by repeatedly uniting it with any intersecting entry and
		/// restarting the scan. The slot that held the previous union is removed each time. For
		/// example, [1–3, 5–7] merged with 2–6 becomes [1–6, 5–7], then [1–7]; nothing is appended
		/// because a merge occurred.
		/// </summary>
		private void mergeTimeRangeToTimelineMask(DRAREREX.Framework.Utility.TimeRange timeRangeToMerge, List<DRAREREX.Framework.Utility.TimeRange> archiveSourceTimelineMask)
		{
			int i = 0;
			int restoredTimeRangeFromListIndex = -1;
			var isConcat = false;
			while (i < archiveSourceTimelineMask.Count)
			{
				var timeRange = archiveSourceTimelineMask[i];
				// The growing union itself sits in the list, so equal entries are skipped to stop
				// it from intersecting with itself.
				if (timeRange.Equals(timeRangeToMerge))
				{
					i++;

					continue;
				}

				if (timeRange.IsIntersectWith(timeRangeToMerge))
				{
					archiveSourceTimelineMask[i] = timeRange.GetConcatWith(timeRangeToMerge);
					isConcat = true;
					timeRangeToMerge = archiveSourceTimelineMask[i];
					if (restoredTimeRangeFromListIndex >= 0)
						archiveSourceTimelineMask.RemoveAt(restoredTimeRangeFromListIndex);

					// When the removed slot preceded i, the new union has shifted down to i − 1;
					// that is the slot removed on the next merge.
					restoredTimeRangeFromListIndex = restoredTimeRangeFromListIndex >= 0 && restoredTimeRangeFromListIndex < i ? i - 1 : i;
					i = 0;
					continue;
				}
				i++;
			}

			if (!isConcat)
				archiveSourceTimelineMask.Add(timeRangeToMerge);
		}

		/// <summary>
		/// Splitting on apostrophes puts quoted literal text at odd indexes, which is copied
		/// through unchanged and without its quotes. Only even segments are translated. Longer
		/// tokens are replaced before shorter ones, and "M" is handled before "mm" becomes "%M", so
		/// minute tokens are not rewritten as months.
		/// </summary>
		private string convertDateTimeFormat(string format)
		{
			var dateTemplateString = format.Split(new[] { '\'' }).ToArray();
			var result = string.Empty;
			for (var i = 0; i < dateTemplateString.Length; i++)
			{
				var item = dateTemplateString[i];
				if (i % 2 == 0)
				{
					item = item.Replace("yyyy", "%Y");
					item = item.Contains("yy") ? item.Replace("yy", "%y") : item.Replace("y", "%y");
					item = item.Replace("MMMM", "%B");
					item = item.Replace("MMM", "%b");
					item = item.Replace("MM", "%m");
					item = item.Replace("M", "%m");
					item = item.Replace("dddd", "%a");
					item = item.Replace("ddd", "%A");
					item = item.Contains("dd") ? item.Replace("dd", "%d") : item.Replace("d", "%d");
					item = item.Contains("HH") ? item.Replace("HH", "%H") : item.Replace("H", "%k");
					item = item.Replace("hh", "%I");
					item = item.Replace("h", "%l");
					item = item.Replace("mm", "%M");
					item = item.Replace("ss", "%S");
					item = item.Replace("tt", "%p");
				}

				result += item;
			}

			return result;
		}

		/// <summary>
		/// `RectangleF` derives `Right` and `Bottom` from X plus Width and Y plus Height, so the
		/// view area receives edges rather than a size.
		/// </summary>
		private static ViewArea positionToViewArea(RectangleF position)
		{
			return new ViewArea
			{
				Left = position.Left,
				Top = position.Top,
				Right = position.Right,
				Bottom = position.Bottom
			};
		}

		private ArchiveMode.Types.Source makeArchiveExportSource(
			ICameraAdapter cameraAdapter,
			IEnumerable<IArchiveDataSource> archives,
			IEnumerable<SourceSetting> sourceSetting,
			Norvivio.Bl.Primitive.TimeRange timeRange,
			IReadOnlyCollection<string> trackDetectors,
			IDictionary<string, Norvivio.Bl.Mmexport.TrackFilter> maskFilter)
		{
			// Tracks come from the camera adapter for the requested detectors and are stored with
			// the source.
			var tracks = cameraAdapter.GetExportVmdaTracks(trackDetectors);
			var source = new ArchiveMode.Types.Source
			{
				Origin = cameraAdapter.Name,
				Settings = { sourceSetting },
				Storages = { archives.Select(x => x.Name) },
				Tracks = { tracks },
				TimelineMask = { timeRange }
			};

			if (maskFilter != null)
			{
				// Filter entries are copied key by key; a key already in the map is overwritten by
				// the incoming value.
				foreach (var pair in maskFilter)
					source.MaskFilter[pair.Key] = pair.Value;
			}

			return source;
		}

		/// <summary>
		/// Live sources carry only the camera name and settings, with no storages, tracks or
		/// timeline mask.
		/// </summary>
		private LiveMode.Types.Source makeLiveExportSource(
			ICameraAdapter cameraAdapter,
			IEnumerable<SourceSetting> sourceSetting)
		{
			return new LiveMode.Types.Source
			{
				Origin = cameraAdapter.Name,
				Settings = { sourceSetting }
			};
		}
	}
}
