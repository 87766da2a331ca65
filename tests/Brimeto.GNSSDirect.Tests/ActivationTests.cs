/*
 * Tests the service activator against the server location saved through RegistryAccessor. A
 * listening server there is reported through Activated, a location with nothing listening is
 * cleared without either event, and a start that never registers ends in ActivationFailed. All
 * tests share that saved location, so each one writes or clears it first.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brimeto.GNSSDirect.Activation;
using Brimeto.GNSSDirect.Internal;
using Brimeto.GNSSDirect.Internal.Activation;
using Xunit;

namespace Brimeto.GNSSDirect.Tests
{
    public class ActivationTests
    {
        private static Uri Activate()
        {
            Uri activated = null;
            IGNSSDirectServiceActivator activator = GNSSDirectServiceActivatorFactory.Create();
            // The result is read as soon as Activate returns, so this relies on Activated having
            // been raised by then.
            activator.Activated += location => activated = location;
            activator.ActivationFailed += () => Assert.Fail("ActivationFailed raised");
            activator.Activate();
            return activated;
        }

        [Fact]
        public void ARegisteredAnsweringServerIsActivated()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var location = new Uri("tcp://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
            new RegistryAccessor().SaveServerUri(location);

            Assert.Equal(location, Activate());
            server.Stop();
        }

        [Fact]
        public void WithNoAnsweringServerTheLocationIsClearedAndNothingRaised()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            // The listener stops after its port is read, so the saved location refuses
            // connections.
            server.Stop();
            new RegistryAccessor().SaveServerUri(new Uri("tcp://127.0.0.1:" + port + "/"));

            Assert.Null(Activate());
            Assert.Null(new RegistryAccessor().GetServerUri());
        }

        private sealed class StatusProgramThatNeverRegisters : IProcessHandler
        {
            public void StartGNSSStatus(bool minimized)
            {
            }
        }

        [Fact]
        public void AStartedServerThatNeverRegistersFailsActivationAfterTheTimeout()
        {
            new RegistryAccessor().ClearServerUri();
            bool failed = false;
            // StartGNSSStatus does nothing here, so no location is ever saved; running Activate
            // through Task.Run with a 5000 ms Wait keeps a hung activation from blocking the test
            // run.
            var activator = new GNSSDirectServiceActivator(new StatusProgramThatNeverRegisters(), 10);
            activator.Activated += location => Assert.Fail("Activated raised");
            activator.ActivationFailed += () => failed = true;

            Assert.True(Task.Run(() => activator.Activate()).Wait(5000));
            Assert.True(failed);
        }
    }
}
