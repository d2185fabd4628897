// Stand-in for the backend that can't be had: the MQTT broker the POS MqttJob connects to and subscribes on
// (notify/ls/{tenant}/{store}/{pos} ...). A real MQTTnet broker on loopback, started and stopped with the host.
using System.Net;
using Microsoft.Extensions.Hosting;
using MQTTnet.Server;

namespace StandIn.Server.Pos
{
    /// <summary>
    /// The MQTT broker on 127.0.0.1 (and ::1) at the given TCP port.
    /// </summary>
    public class PosMqttBroker : IHostedService, IDisposable
    {
        public int Port { get; }

        /// <summary>
        /// The running broker (e.g. to publish a notice to the terminals with InjectApplicationMessage).
        /// </summary>
        public MqttServer Server { get; }

        public PosMqttBroker(int port)
        {
            Port = port;
            var options = new MqttServerOptionsBuilder()
                .WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
                .WithDefaultEndpointBoundIPV6Address(IPAddress.IPv6Loopback)
                .WithDefaultEndpointPort(port)
                .Build();
            Server = new MqttServerFactory().CreateMqttServer(options);
        }

        public Task StartAsync(CancellationToken cancellationToken) => Server.StartAsync();

        public Task StopAsync(CancellationToken cancellationToken) => Server.StopAsync();

        public void Dispose() => Server.Dispose();
    }
}
