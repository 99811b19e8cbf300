/*
 * Builds one exercise template from a text description file and the picture or video it names. The
 * constructor reads the file once into read-only fields. ÜbungsvorlageErzeugen then turns the
 * equipment and muscle-group labels into fixed IDs. MapGerät runs first because
 * MapBelastungsbereich uses its result as a lookup key, next to its own label rules. For a
 * picture, the image is flattened onto white and compressed to JPEG. For a video, MediaToolkit
 * writes the frame at time zero to a temp file, which is compressed the same way. Either media
 * file is then copied into a folder under the new template ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ObraNex.Data;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using ElroLin;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Each instance stands for one description file. When the fourth line is missing or blank,
    /// _file, _isBild and _isVideo keep their defaults, so ÜbungsvorlageErzeugen runs neither media
    /// branch and leaves Bild1 unset.
    /// </summary>
    class Übungsinfo
    {
        /// <summary>
        /// Full path of the media file: the description file's folder combined with the fourth
        /// line, or null when that line is empty.
        /// </summary>
        private readonly string _file;
        private readonly bool _isBild;
        private readonly bool _isVideo;
        private readonly string _gerät;
        private readonly string _motorik;
        /// <summary>
        /// File name of the description file without extension; it becomes the template's Kuerzel.
        /// </summary>
        private readonly string _nummer;
        private readonly string _name;
        private readonly string _fileName;

        /// <summary>
        /// Equipment IDs that MapGerät returns; each one is also a key in
        /// _belastungsbereichProGerät.
        /// </summary>
        private static readonly Guid _körpergewicht = new Guid("{fc5af6dc-745b-4bae-9686-ce6ff785e2ad}");
        private static readonly Guid _langhantel = new Guid("{c78ce7ed-1af3-4511-8ef2-69e3dfd9a153}");
        private static readonly Guid _gerätSeilzug = new Guid("{eb3afa96-9112-419b-8ca7-934d19ebb983}");
        private static readonly Guid _suspension = new Guid("{e468a7dc-7ba1-4d21-88f2-82b2dac77e9a}");
        private static readonly Guid _gerätKraft = new Guid("{02e24cc3-4a47-42b6-9783-cefedbff960f}");
        private static readonly Guid _gymnastikball = new Guid("{c92248b5-07e3-4b84-aaa7-7d16ce290e8e}");
        private static readonly Guid _kurzhantel = new Guid("{805a76dc-e0c6-446f-a086-64cbc97275bc}");
        private static readonly Guid _kettlebell = new Guid("{d74bcdb3-d996-4e58-8e5c-0cd94298bcdc}");
        private static readonly Guid _szHantel = new Guid("{7158b6f2-e391-4b71-be15-c7e0fa2879a6}");
        private static readonly Guid _zusatzlast = new Guid("{5f19544e-38ba-43cb-b2d5-bb663034fea6}");
        private static readonly Guid _band = new Guid("{d393e3ee-2ff0-4cb3-b0e1-b0d58dfe6a1a}");
        private static readonly Guid _medizinball = new Guid("{34d5ea1d-4d47-4202-8a42-cbbd813b7dd3}");
        private static readonly Guid _balance = new Guid("{ec52a057-8430-4705-9044-db70425104a0}");
        private static readonly Guid _rolle = new Guid("{19597844-a71d-43cf-a7c7-7938c3b95df8}");
        private static readonly Guid _seil = new Guid("{5702c7b1-c06d-4f36-9c37-6bf19d6f69cc}");
        private static readonly Guid _gerätSmith = new Guid("{aa29d659-425a-474c-a71c-6e3a9c22bf40}");
        private static readonly Guid _vibrationsplatte = new Guid("{5c8bd394-0cf0-45d9-bb79-746befa32242}");

        /// <summary>
        /// Load-area IDs that MapBelastungsbereich returns, either from its label rules or through
        /// _belastungsbereichProGerät.
        /// </summary>
        private static readonly Guid _kraft_k_pot = new Guid("{5e9129ff-f3fc-4350-99bf-ce4a5fb3b484}");
        private static readonly Guid _kraft_k_basis = new Guid("{df2484e8-b164-4e88-9b35-7a5396477ada}");
        private static readonly Guid _kraft_sk = new Guid("{810e84a9-a9a9-4cd1-93df-10c32eb18c0a}");
        private static readonly Guid _bodybasics_stab = new Guid("{d8ae25a6-cf19-4016-bd7e-0ed7b43b807b}");
        private static readonly Guid _bodybasics_kkoo = new Guid("{f439d5ae-263f-42f5-8ffd-21e038a29a1d}");
        private static readonly Guid _bodybasics_koo = new Guid("{2db85fc7-1e4c-4dd2-8947-025f6321d57d}");
        private static readonly Guid _bodybasics_bew = new Guid("{aa87eb26-f194-4b61-bea1-9aed81624edd}");
        private static readonly Guid _ka_60plus = new Guid("{d3331c46-447d-4a65-a9b0-a571ad8a39e9}");

        /// <summary>
        /// Muscle-group IDs that MapMotorik returns.
        /// </summary>
        private static readonly Guid _beine_komplex = new Guid("{302bd797-a02d-42e5-8494-33afdd043798}");
        private static readonly Guid _beine_strecker = new Guid("{fcf3c292-eaa6-40c9-9010-b6cf091c16d5}");
        private static readonly Guid _beine_wade = new Guid("{33204e26-eed3-4a61-9fff-27e3f6603592}");
        private static readonly Guid _hüfte = new Guid("{cb2052b7-7b98-4629-857f-ee5a2e4aee0e}");
        private static readonly Guid _komplex = new Guid("{f83dd6b5-e19a-446b-adbd-34aaf93f39ee}");
        private static readonly Guid _ok_arme = new Guid("{6e1f923f-cef8-4749-aa5c-85d54100c844}");
        private static readonly Guid _ok_brust = new Guid("{20ff80e3-d0f5-4de1-9c6d-14a3faddc14e}");
        private static readonly Guid _ok_rücken = new Guid("{ce37e2da-033d-48a4-b0f1-fe3e497b1527}");
        private static readonly Guid _ok_schulter = new Guid("{15d987d6-b8dc-4384-969c-b151e32a1a0e}");
        private static readonly Guid _ok_unterarme = new Guid("{539d187d-92d8-4324-8555-deae3daa4059}");
        private static readonly Guid _rumpf = new Guid("{f85b12cc-bd1f-4f19-82ef-c3f1a5b79e09}");
        private static readonly Guid _nacken = new Guid("{d18fec0c-02fb-4ff2-8e6f-fa8afba267e0}");

        /// <summary>
        /// Gives the default load area for each equipment ID returned by MapGerät. Every non-empty
        /// ID MapGerät can return needs an entry here, or MapBelastungsbereich falls back to
        /// Guid.Empty. Guid.Empty has no key, so an unknown equipment label also gets Guid.Empty
        /// there unless an earlier branch in MapBelastungsbereich returns first.
        /// </summary>
        private static readonly IReadOnlyDictionary<Guid, Guid> _belastungsbereichProGerät = new Dictionary<Guid, Guid>
        {
            {_körpergewicht, Guid.Empty},
            {_langhantel, _kraft_k_pot},
            {_gerätSeilzug, _kraft_k_basis},
            {_suspension, _bodybasics_stab},
            {_gerätKraft, _kraft_k_basis},
            {_gymnastikball, _bodybasics_stab},
            {_kurzhantel, _kraft_k_basis},
            {_kettlebell, _kraft_k_basis},
            {_szHantel, _kraft_k_pot},
            {_zusatzlast, _kraft_k_pot},
            {_band, _bodybasics_kkoo},
            {_medizinball, _bodybasics_kkoo},
            {_balance, _bodybasics_koo},
            {_rolle, _bodybasics_stab},
            {_seil, _bodybasics_koo},
            {_gerätSmith, _kraft_k_basis},
            {_vibrationsplatte, _ka_60plus},
        };

        /// <summary>
        /// Reads the description file: its name (without extension) is the exercise number; its
        /// lines hold the name, the equipment label, the muscle-group label and the media file
        /// beside it. A .jpg/.png media file is a picture, any other a video.
        /// </summary>
        public Übungsinfo(string infoFile)
        {
            // ReadAllLines throws if the file can't be read. ElementAtOrDefault then gives null
            // for each line past the end, and ?.Trim keeps that null instead of throwing.
            var lines = File.ReadAllLines(infoFile);
            _fileName = infoFile;
            _nummer = Path.GetFileNameWithoutExtension(infoFile);
            // With a short file, the later fields stay null. No label comparison matches null, so
            // the mapping methods fall back to Guid.Empty.
            _name = lines.ElementAtOrDefault(0)?.Trim();
            _gerät = lines.ElementAtOrDefault(1)?.Trim();
            _motorik = lines.ElementAtOrDefault(2)?.Trim();
            var media = lines.ElementAtOrDefault(3)?.Trim();
            if (!string.IsNullOrEmpty(media))
            {
                // GetDirectoryName returns null for a root path, and the fallback to an empty
                // string keeps Path.Combine from throwing. If the media line is itself an absolute
                // path, Path.Combine returns it unchanged.
                _file = Path.Combine(Path.GetDirectoryName(infoFile) ?? string.Empty, media);
                // Lowercasing lets ".JPG" count as a picture. Example: "clip.MP4" gives ".mp4",
                // which is a video. A media name without any extension gives "" and is also
                // treated as a video.
                var extension = Path.GetExtension(media).ToLowerInvariant();
                _isBild = extension == ".jpg" || extension == ".jpeg" || extension == ".png";
                _isVideo = !_isBild;
            }
        }

        /// <summary>
        /// Each call makes a new template with a fresh ID, the current time, one fixed
        /// AusfuehrungID and System set to true. The media work below needs the source file and
        /// both target folders to be present.
        /// </summary>
        public UEbungsVorlage ÜbungsvorlageErzeugen()
        {
            // Computed before the initializer because the same ID serves as GeraetID and as the
            // lookup key in MapBelastungsbereich.
            var geräteId = MapGerät();
            var übungsvorlage = new UEbungsVorlage
            {
                ID = Guid.NewGuid(),
                Name = _name,
                Kuerzel = _nummer,
                LetzteAenderung = DateTime.Now,
                AusfuehrungID = new Guid("{c1a206c6-3eb2-4dae-a28d-98d6e05244d4}"),
                System = true,
                GeraetID = geräteId,
                DefaultBelastungsbereichID = MapBelastungsbereich(geräteId),
                MotorikID = MapMotorik(),
            };

            if (_isBild)
            {
                // The source bitmap is drawn onto a new bitmap of the same size that was first
                // cleared to white. Transparent areas, as a PNG may have, therefore end up white
                // before encoding to JPEG, which has no alpha channel.
                using (var fileBild = new Bitmap(_file))
                {
                    using (var korrigiert = new Bitmap(fileBild.Width, fileBild.Height))
                    {
                        var zielRechteck = new Rectangle(Point.Empty, fileBild.Size);
                        using (var g = Graphics.FromImage(korrigiert))
                        {
                            g.Clear(Color.White);
                            // Unscaled drawing keeps the source's pixel size whatever its DPI. The
                            // target rectangle equals the source size, so the clipping cuts
                            // nothing off.
                            g.DrawImageUnscaledAndClipped(fileBild, zielRechteck);
                        }
                        // Bild1 gets the re-encoded bytes. These can still be larger than the
                        // limit if even the lowest quality tried does not fit.
                        übungsvorlage.Bild1 = SaveJpgAtFileSize(korrigiert, CommonData.Images_MaxLength);
                    }
                }

                // The untouched original is copied, not the re-encoded JPEG. The destination name
                // is the bare template ID with no extension. File.Copy without overwrite throws if
                // that name already exists.
                File.Copy(_file, Path.Combine(CommonData.CDNBilderÜbungsvorlageBasisordner, übungsvorlage.ID.ToString()));
            }
            
            if (_isVideo)
            {
                // Holds the source path and the chosen frame times; it is serialized as JSON into
                // the template's MetaData once the thumbnail exists.
                var videoMetaData = new VideoMetaData
                {
                    FileName = _file
                };
                var mediaFile = new MediaToolkit.Model.MediaFile
                {
                    Filename = _file
                };
                (string, TimeSpan)[] images;

                using (var engine = new MediaToolkit.Engine())
                {
                    engine.GetMetadata(mediaFile);
                    // Only one frame, at zero, is taken. So images has exactly one entry, and
                    // images[0] below exists.
                    videoMetaData.FrameTimes = new[] { TimeSpan.Zero };
                    // Frame index i is paired with the temp file b{i}.jpg and its timestamp.
                    // Example: index 0 with TimeSpan.Zero gives b0.jpg in the temp folder at time
                    // zero.
                    images = videoMetaData.FrameTimes.Select((x, i) => (Path.Combine(Path.GetTempPath(), $"b{i}.jpg"), x)).ToArray();
                    foreach (var imagePath in images)
                    {
                        // Removes any file of the same name left from an earlier call, so the
                        // bitmap read below comes from this call's thumbnail. File.Delete does
                        // nothing when the file is absent.
                        File.Delete(imagePath.Item1);
                    }
                    foreach (var image in images)
                    {
                        var (targetFileName, frameTimestamp) = image;
                        var outputFile = new MediaToolkit.Model.MediaFile
                        {
                            Filename = targetFileName
                        };
                        var options = new MediaToolkit.Options.ConversionOptions
                        {
                            Seek = frameTimestamp
                        };
                        // Writes the frame at the Seek timestamp of the source video to the temp
                        // target file.
                        engine.GetThumbnail(mediaFile, outputFile, options);
                    }
                }

                // A Bitmap loaded from a file keeps that file locked until it is disposed. The
                // using block ends before the temp files are deleted below, and that order is what
                // lets the delete succeed.
                using (var quelle = new Bitmap(images[0].Item1))
                {
                    übungsvorlage.Bild1 = SaveJpgAtFileSize(quelle, CommonData.Images_MaxLength);
                }

                übungsvorlage.MetaData = JsonConvert.SerializeObject(videoMetaData);
                // Cleans up the temp thumbnails. The stored JPEG bytes and metadata no longer
                // depend on them.
                foreach (var image in images)
                {
                    File.Delete(image.Item1);
                }

                // Copies the original video into the video folder under the template ID. The same
                // no-overwrite rule applies as for pictures.
                File.Copy(_file, Path.Combine(CommonData.CDNVideoÜbungsverlageBasisordner, übungsvorlage.ID.ToString()));
            }

            return übungsvorlage;
        }

        /// <summary>
        /// Joins the two parts with one space and compares the result case-insensitively against a
        /// fixed list. Example: "langhantel" and "(Kurve)" give "langhantel (Kurve)", which matches
        /// "Langhantel (Kurve)".
        /// </summary>
        private bool IsExtendedGerät(string first, string second)
        {
            var fullGerät = $"{first} {second}";
            return fullGerät.Equals("Langhantel (Kurve)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("SZ-Stange", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Gerät (Kabelzug/Lat Maschine)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Ball (Stab)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Battle rope", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Band (Soft-Band)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Band (Akkordeon)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Ball (Medizinball)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Balance (Gerüst)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Rolle (Roller)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Seil (Rope climbing)", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Smith", StringComparison.OrdinalIgnoreCase)
                   || fullGerät.Equals("Vibrationsplatte", StringComparison.OrdinalIgnoreCase)
                   ;
        }

        /// <summary>
        /// Compares the trimmed equipment label case-insensitively, branch by branch, and the first
        /// match wins. Several spellings share one ID. Example: "sz-stange" returns _langhantel,
        /// while "SZ-Hantel" returns _szHantel. A null or unlisted label reaches the final
        /// Guid.Empty.
        /// </summary>
        private Guid MapGerät()
        {
            if ("Körpergewicht".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Herz-Rundlauf".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _körpergewicht;
            }
            if ("Langhantel".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "SZ-Stange".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Langhantel (Kurve)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _langhantel;
            }
            if ("Gerät (Seilzug)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Gerät (Kabelzug/Lat Maschine)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _gerätSeilzug;
            }
            if ("Suspension".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _suspension;
            }
            if ("Gerät (Kraft)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Beinpresse".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _gerätKraft;
            }
            if ("Ball (Gymnastikball)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Ball (Stab)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _gymnastikball;
            }
            if ("Kurzhantel".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _kurzhantel;
            }
            if ("Kettlebell".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _kettlebell;
            }
            if ("SZ-Hantel".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Battle rope".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _szHantel;
            }
            if ("Zusatzlast".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _zusatzlast;
            }
            if ("Band (Soft-Band)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Stab (Thera-Band)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Band (Kicker)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Band (Akkordeon)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _band;
            }
            if ("Ball (Medizinball)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _medizinball;
            }
            if ("Balance (Gerüst)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _balance;
            }
            if ("Rolle (SB Kasten)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Rolle (TRX Rollen)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Rolle (Roller)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _rolle;
            }
            if ("Seil (Rope climbing)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Seil (Battle rope)".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _seil;
            }
            if ("Gerät (Smith)".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Smith".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _gerätSmith;
            }
            if ("Vibrationsplatte".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                return _vibrationsplatte;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// The label rules run before the table lookup and override it. Example: equipment
        /// "Körpergewicht" with muscle group "Ganzkörper" gives _kraft_sk, and with "Brust" it
        /// gives _bodybasics_stab. Equipment "Kurzhantel" with muscle group "Herz-Rundlauf" gives
        /// _bodybasics_bew instead of the table's _kraft_k_basis.
        /// </summary>
        private Guid MapBelastungsbereich(Guid gerät)
        {
            if ("Körpergewicht".Equals(_gerät, StringComparison.OrdinalIgnoreCase))
            {
                if ("Becken und untere Extremitäten".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                    || "Ganzkörper".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
                {
                    return _kraft_sk;
                }
                return _bodybasics_stab;
            }
            if ("Herz-Rundlauf".Equals(_gerät, StringComparison.OrdinalIgnoreCase)
                || "Herz-Rundlauf".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _bodybasics_bew;
            }

            // Returns Guid.Empty when gerät has no entry, e.g. Guid.Empty, which happens when the
            // equipment label is unknown.
            return _belastungsbereichProGerät.TryGetValue(gerät, out var bereich) ? bereich : Guid.Empty;

        }
        /// <summary>
        /// Uses the same first-match, case-insensitive comparison on the trimmed muscle-group
        /// label. Example: "Ganzkörper" gives _beine_komplex and "Deltamuskeln" gives _ok_schulter.
        /// A label such as "Herz-Rundlauf" matches no branch and ends in the trace and Guid.Empty
        /// below.
        /// </summary>
        private Guid MapMotorik()
        {
            if ("Becken und untere Extremitäten".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Ganzkörper".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _beine_komplex;
            }
            if ("Streckmuskulatur".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Gesäß".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _beine_strecker;
            }
            if ("Muskeln am Oberschenkel".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Oberschenkel".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Knie".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Schienbeinmuskeln (medial)".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Unterschenkel".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _beine_wade;
            }
            if ("Hüfte".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Beckengürteldreher und Bauchmuskeln (Rectus abdominis)".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Beckengürtelmuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _hüfte;
            }
            if ("Rumpf and Oberkörper".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Bauch- und Rückenmuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Balance".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Rumpfmuskulatur".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _komplex;
            }

            if ("Oberarm".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _ok_arme;
            }
            if ("Brustmuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Brust".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _ok_brust;
            }
            if ("Rückenmuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Rücken".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Oberer Rücken".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _ok_rücken;
            }
            if ("Schulter".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Deltamuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _ok_schulter;
            }
            if ("Unterarm".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _ok_unterarme;
            }
            if ("Abdomen Central".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Bauch".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _rumpf;
            }
            if ("Muckies".Equals(_motorik, StringComparison.OrdinalIgnoreCase)
                || "Halsmuskeln".Equals(_motorik, StringComparison.OrdinalIgnoreCase))
            {
                return _nacken;
            }
            // The trace names the media path, not the description file. When there was no media
            // line, _file is null and the interpolation prints an empty path.
            Trace.WriteLine($"Default motorik mapping, File: {_file}");
            return Guid.Empty;
        }

        /// <summary>
        /// Tries JPEG quality 100, 95, and so on down to 15, which is 18 attempts, and returns the
        /// first encoding whose length is at most max_size. Example: if quality 100 gives 300,000
        /// bytes and 95 gives 180,000 with a 200,000 limit, the quality-95 bytes are returned. If
        /// none fits, including when max_size is zero or less, the quality-15 bytes are returned.
        /// The result is never null because the loop always runs.
        /// </summary>
        public static byte[] SaveJpgAtFileSize(System.Drawing.Image image, long max_size)
        {
            byte[] targetArray = null;
            for (long compression = 100;compression > 10; compression -= 5)
            {
                // A fresh stream for each attempt keeps bytes from an earlier quality out of this
                // attempt's array.
                using (var stream = new MemoryStream())
                {
                    SaveJpg(image, stream, compression);
                    targetArray = stream.ToArray();
                    if (targetArray.Length <= max_size)
                    {
                        return targetArray;
                    }
                }
            }

            return targetArray;
        }
        /// <summary>
        /// Encodes the image to the stream as JPEG at the given quality, where 100 is the highest.
        /// </summary>
        private static void SaveJpg(System.Drawing.Image image, Stream stream, long compression)
        {
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, compression);

            // Image.Save needs this to find the JPEG encoder. Without one the save cannot run.
            var info = GetEncoderInfo("image/jpeg");
            image.Save(stream, info, parameters);
        }

        /// <summary>
        /// Linear search over the installed GDI+ encoders by exact, case-sensitive MIME string. It
        /// returns the first match, or null when nothing matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mime_type)
        {
            var encoders = ImageCodecInfo.GetImageEncoders();
            for (var j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mime_type)
                {
                    return encoders[j];
                }
            }
            return null;
        }
    }
}
