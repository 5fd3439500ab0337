// Stand-in for the camera of the microscope (Rendario OMP instrument interface): a demo camera that makes
// 16-bit images and keeps a gain reference file.
using System;
using System.Drawing;
using System.IO;
using Rendario.Imaging;
using Rendario.SharedObjects;
using TemApp.Core.Utilities.Extensions;

namespace Rendario.Applications.Common.Omp.Interface
{
    public class Camera
    {
        private readonly object sync = new object();
        private readonly Random random = new Random(7);
        private string gainReferenceFilePath;

        public Camera(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Size ImageSize { get; set; } = new Size(64, 64);

        /// <summary>Pixel size in metres.</summary>
        public double PixelSize { get; set; } = 1e-9;

        /// <summary>Where the images are taken; the microscope's stage hands its position in here.</summary>
        public Func<StagePosition> StagePosition { get; set; } = () => default(StagePosition);

        /// <summary>The gain reference file in the temporary folder's DemoCamera folder, written on first use unless it is there already.</summary>
        public string GainReferenceFilePath
        {
            get
            {
                lock (sync)
                {
                    if (gainReferenceFilePath == null)
                    {
                        var folder = Path.Combine(Path.GetTempPath(), "DemoCamera");
                        Directory.CreateDirectory(folder);
                        var path = Path.Combine(folder, Name + "-GainReference.raw");
                        var gains = new byte[ImageSize.Width * ImageSize.Height * sizeof(float)];
                        for (var i = 0; i < gains.Length; i += sizeof(float))
                        {
                            BitConverter.GetBytes(1f).CopyTo(gains, i);
                        }

                        if (!File.Exists(path) || new FileInfo(path).Length != gains.Length)
                        {
                            File.WriteAllBytes(path, gains);
                        }

                        gainReferenceFilePath = path;
                    }

                    return gainReferenceFilePath;
                }
            }
        }

        public MicroscopeImage Acquire(Acquisition settings)
        {
            settings.ThrowWhenNull(nameof(settings));
            var pixels = new ushort[ImageSize.Width * ImageSize.Height];
            lock (sync)
            {
                for (var i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = (ushort)(1000 + random.Next(100));
                }
            }

            return new MicroscopeImage(new RawImage(ImageSize, RawImage.Encoding.Luminance, 16, pixels), PixelSize, StagePosition());
        }
    }
}
