/*
 * Starts a kernel server hosting the calculator services selected by the command-line arguments.
 * Each argument position maps to one fixed service type and is parsed as the integer passed to
 * that service's constructor. Services are created in argument order, and the server starts with
 * whatever list resulted.
 */
using KernelScage.Services;
using SydeNo.InterProcessCommunication.Kernel;
using SydeNo.InterProcessCommunication.Kernel.Logging;

namespace KernelScage;

internal class Program {
    private static void Main(string[] args) {
        LaunchServer(args);
    }

    private static void LaunchServer(string[] args) {
        List<IKernelService> services = [];
        try {
            // The checks are cumulative, so supplying N arguments enables the first N services in
            // this fixed order; with no arguments the server starts with an empty list.
            if (args.Length > 0) {
                services.Add(new RectangularCalculatorService(int.Parse(args[0])));
            }
            if (args.Length > 1) {
                services.Add(new Module1RectangularService(int.Parse(args[1])));
            }
            if (args.Length > 2) {
                services.Add(new Module2RectangularService(int.Parse(args[2])));
            }
            if (args.Length > 3) {
                services.Add(new CircularCalculatorService(int.Parse(args[3])));
            }
            if (args.Length > 4) {
                services.Add(new Module1CircularService(int.Parse(args[4])));
            }
            if (args.Length > 5) {
                services.Add(new CircularPreliminaryDesignService(int.Parse(args[5])));
            }
            if (args.Length > 6) {
                services.Add(new CircularInteractionDiagramService(int.Parse(args[6])));
            }
            if (args.Length > 7) {
                services.Add(new TSectionCalculatorService(int.Parse(args[7])));
            }
            if (args.Length > 8) {
                services.Add(new SteelSheetPileService(int.Parse(args[8])));
            }
        } catch (Exception e) {
            // A failing int.Parse stops creation at that argument; services built before it stay
            // in the list and the server still starts.
            KernelLogger.Logger.Error("Cannot create kernel services");
            KernelLogger.Logger.Error(e.Message);
        }
            
        KernelServer server = new(services);
        server.Start();
    }
}
