/*
 * Runs in one of two modes chosen by the argument count. With no arguments, it fills a Unity
 * container with the shared services and the instrument from OmpFactory, then runs the Optimize
 * Beam auto function to its end by answering its events itself. With four arguments, it reads a
 * PGM image, puts the hole size and spacing on the session's current sample, runs the foil hole
 * centre finder on the image and prints the hole it found. Both modes print their status messages
 * to the console through one StatusUpdateService.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Applications.Epu.AutoFunctions.BusinessLogic;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;
using Applications.Epu.Datamodel;
using Applications.Epu.InfrastructureWpf;
using Applications.Epu.Tasks;
using Applications.SciencesAppsShared.AutoFunctions.BusinessLogic.Tasks;
using Applications.SciencesAppsShared.GridAtlas.BussinessLogic.AtlasImport;
using Applications.SciencesAppsShared.GridAtlas.Datamodel;
using Applications.SciencesAppsShared.HealthMonitoring.Events;
using Applications.SciencesAppsShared.InfrastructureWpf.UnityExtensions;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic;
using Applications.SciencesAppsShared.RuntimeChecks.BusinessLogic.Interfaces;
using Applications.SciencesAppsShared.Types.AtlasAlignment;
using Applications.SciencesAppsShared.Types.Helpers;
using Applications.SciencesAppsShared.Types.MicroscopeConfig;
using Applications.SciencesAppsShared.Types.Services;
using Rendario.Applications.Common.CalibrationsAccess;
using Rendario.Applications.Common.Omp.Interface;
using Rendario.Applications.Common.Services;
using Rendario.Applications.Common.Tasks;
using Rendario.Imaging;
using Rendario.SharedObjects;
using Unity;
using Unity.Lifetime;

namespace Example
{
    /// <summary>
    /// The host's part: runs the Optimize Beam module on the demo microscope, or finds the foil hole centre of an image file.
    /// Usage: Example.exe | Example.exe image.pgm pixelSize holeSize holeSpacing (metres)
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var status = new StatusUpdateService();
            // Each report is printed as "kind: message".
            status.Reported += (kind, message) => Console.WriteLine($"{kind}: {message}");
            // Four arguments are the image path, the pixel size, the hole size and the hole
            // spacing.
            if (args.Length == 4)
            {
                return FindFoilHoleCenter(status, args);
            }

            if (args.Length != 0)
            {
                Console.Error.WriteLine("Usage: Example.exe [image.pgm pixelSize holeSize holeSpacing]");
                // Exit code 2 marks a usage error, apart from 1 for a run that did not complete.
                return 2;
            }

            return OptimizeBeam(status);
        }

        private static int OptimizeBeam(StatusUpdateService status)
        {
            var unity = new UnityContainer();
            // The container is wrapped and registered below as IUnityContainerProxy, so the
            // classes it builds get the same container.
            var container = new UnityContainerProxy(unity);
            var atlases = new AtlasImportService();
            var scope = OmpFactory.Instrument;
            // The atlas, with id 1, no nodes and one camera image taken with default Acquisition
            // settings, is imported before registration, so the registered instance already holds
            // it.
            atlases.AcquireAtlas(1, "Atlas 1", new Atlas(new IAtlasNode[0], new int[0], scope.Camera.Acquire(new Acquisition())));

            // The shared services, as the program's bootstrapper registers them.
            unity.RegisterInstance<IUnityContainerProxy>(container)
                .RegisterInstance<IStatusUpdateService>(status)
                .RegisterInstance<IAtlasImportService>(atlases)
                .RegisterType<IInstrumentLockService, InstrumentLockService>(new ContainerControlledLifetimeManager())
                .RegisterType<IObjectiveApertureAccessor, ObjectiveApertureAccessor>(new ContainerControlledLifetimeManager())
                .RegisterType<IObjectiveApertureSelection, ObjectiveApertureSelection>(new ContainerControlledLifetimeManager())
                .RegisterType<IObjectiveApertureOperatorFactory, ObjectiveApertureOperatorFactory>()
                .RegisterType<IHealthMonitorPreparationEvents, HealthMonitorPreparationEvents>()
                .RegisterType<IOpticsSettingsService, OpticsSettingsService>()
                .RegisterType<IMicroscopeConfigRepository, MicroscopeConfigRepository>()
                .RegisterType<ITaskExecutionService, TaskExecutionService>()
                .RegisterType<IAutomateColumnValvesService, AutomateColumnValvesService>()
                .RegisterType<ITaskFactory, TacAfTaskFactory>()
                .RegisterInstance<IAcquireImageTaskFactory>(new AcquireImageTaskFactory(scope.Camera))
                .RegisterType<ICalibrationService, CalibrationService>()
                .RegisterType<IAlignmentTransformationApplier, AlignmentTransformationApplier>()
                .RegisterType<IStagePositionTracker, StagePositionTracker>()
                .RegisterType<IRuntimeChecksManager, RuntimeChecksManager>()
                .RegisterType<IConfigHelper, ConfigHelper>();

            // The Optimize Beam screen takes the inserted objective aperture as the user's choice.
            container.Resolve<ObjectiveApertureSelectionViewModel>();

            // The using block disposes the module even when the return inside it leaves early.
            using (var module = container.Resolve<EpuOptimizeBeamModule>())
            {
                module.Initialize();
                var autoFunction = container.Resolve<OptimizeBeamAutoFunction>();
                // StateChanged handlers push states into this queue, and the loop below takes them
                // one at a time, blocking until the next one arrives.
                var states = new BlockingCollection<TaskExecutionStatus>();
                var imageSize = Size.Empty;
                // Remembers the size of the latest image; it stays Empty (0 x 0) until an image
                // arrives.
                autoFunction.ImageAvailable += (_, e) => imageSize = e.Image.Size;
                // Answers the request for the vacuum position with the image centre, standing in
                // for a user click; a 4096 x 4096 image gives (2048, 2048).
                autoFunction.StartRequestingVacuumPosition += (_, _) =>
                    autoFunction.SetVacuumPixelPosition(new System.Windows.Point(imageSize.Width / 2.0, imageSize.Height / 2.0));
                autoFunction.StateChanged += (_, state) => states.Add(state);

                autoFunction.Start();
                TaskExecutionStatus state;
                // Running and Paused keep the loop going, and any other state ends it; a pause is
                // resumed at once, so the run never waits for a user.
                while ((state = states.Take()) == TaskExecutionStatus.Running || state == TaskExecutionStatus.Paused)
                {
                    if (state == TaskExecutionStatus.Paused)
                    {
                        autoFunction.ResumeOptimizeBeam();
                    }
                }

                Console.WriteLine($"Optimize Beam ended: {state}");
                // Only Completed gives exit code 0.
                return state == TaskExecutionStatus.Completed ? 0 : 1;
            }
        }

        private static int FindFoilHoleCenter(StatusUpdateService status, string[] args)
        {
            // InvariantCulture reads "1.5e-9" with a dot as the decimal sign in any locale; text
            // that does not parse throws FormatException, and nothing here catches it.
            var pixelSize = double.Parse(args[1], CultureInfo.InvariantCulture);
            var session = new EpuSession();
            ((Sample)session.CurrentSample).FilterHolesSettings = new FilterHolesSettings
            {
                HoleSize = double.Parse(args[2], CultureInfo.InvariantCulture),
                HoleSpacing = double.Parse(args[3], CultureInfo.InvariantCulture)
            };

            // The proxy reads the hole settings through the data service's CurrentSession, so the
            // sample must be filled in first, as above.
            var proxy = new FindFoilHoleCenterProxy(new EpuDataService { CurrentSession = session }, new CalibrationService(), status);
            // The image has a default stage position and is disposed after Execute; the result
            // stays in proxy.FoilHole.
            using (var image = new MicroscopeImage(ReadPgm(args[0]), pixelSize, default(StagePosition)))
            {
                proxy.Execute(image);
            }

            // A null FoilHole means no hole was found, and that still gives exit code 0.
            Console.WriteLine(proxy.FoilHole == null
                ? "No foil hole found."
                : $"Foil hole centre: ({proxy.FoilHole.Center.X:F1}, {proxy.FoilHole.Center.Y:F1}) px, size {proxy.FoilHole.Size.Width:F1} x {proxy.FoilHole.Size.Height:F1} px");
            return 0;
        }

        /// <summary>Reads a binary PGM (P5) of 8 or 16 bits (16-bit samples big-endian).</summary>
        private static RawImage ReadPgm(string path)
        {
            // Disposing the reader also closes the file stream.
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                if (Token(reader) != "P5")
                {
                    throw new InvalidDataException($"{path} is not a binary PGM (P5) file.");
                }

                // The header gives the width first, then the height.
                var size = new Size(int.Parse(Token(reader)), int.Parse(Token(reader)));
                var maxValue = int.Parse(Token(reader));
                // One sample per pixel, so 640 x 480 gives 307200 samples.
                var count = size.Width * size.Height;
                // A maximum below 256 means one byte per sample; ReadBytes gives fewer bytes,
                // without an error, when the file is short.
                if (maxValue < 256)
                {
                    return new RawImage(size, RawImage.Encoding.Luminance, 8, reader.ReadBytes(count));
                }

                var pixels = new ushort[count];
                for (var i = 0; i < count; i++)
                {
                    // The high byte comes first, so the bytes 0x01 and 0x02 make 258; C# reads the
                    // operands left to right, and ReadByte throws EndOfStreamException if the file
                    // is short.
                    pixels[i] = (ushort)(reader.ReadByte() << 8 | reader.ReadByte());
                }

                return new RawImage(size, RawImage.Encoding.Luminance, 16, pixels);
            }
        }

        /// <summary>The next header token; a single whitespace ends it, and comments (#) are skipped.</summary>
        private static string Token(BinaryReader reader)
        {
            var token = new StringBuilder();
            while (true)
            {
                // At the end of the stream ReadByte throws, so a header that runs out before a
                // token ends fails with EndOfStreamException.
                var c = (char)reader.ReadByte();
                if (c == '#')
                {
                    // Drops the rest of the comment line, up to and including '\n'.
                    while ((char)reader.ReadByte() != '\n')
                    {
                    }
                }
                else if (char.IsWhiteSpace(c))
                {
                    // Whitespace before a token is skipped, and only the one whitespace byte after
                    // it is consumed, so the pixel data is read from the byte right after the
                    // maximum value.
                    if (token.Length > 0)
                    {
                        return token.ToString();
                    }
                }
                else
                {
                    token.Append(c);
                }
            }
        }
    }
}
