using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarneTo.Common;
using GarneTo.Stubs;

namespace GarneTo.GadgetHost
{
    /// <summary>
    /// The matrix that the host hands to every gadget: it registers each node by its contract
    /// name, carries a node's requests to the GarneTo system service (here its stand-in) off the
    /// calling thread, and delivers the service's notifications to the node on the thread that
    /// made the matrix.
    /// </summary>
    public class Matrix : IMatrix
    {
        private readonly Dictionary<string, MatrixNode> _nodes = new Dictionary<string, MatrixNode>();
        private readonly GarneToService _service;
        private readonly SynchronizationContext _context;

        public Matrix(GarneToService service)
        {
            _service = service;
            _context = SynchronizationContext.Current;
            _service.Notified += OnServiceNotified;
        }

        public void RegisterNode(MatrixNode node)
        {
            lock (_nodes)
            {
                _nodes[node.ContractName] = node;
            }
        }

        public Task<string> Request(string contractName, string request)
        {
            return Task.Run(() => _service.Handle(contractName, request));
        }

        private void OnServiceNotified(string contractName, string notification)
        {
            MatrixNode node;
            lock (_nodes)
            {
                if (!_nodes.TryGetValue(contractName, out node)) return;
            }

            if (_context == null)
            {
                node.OnNotify(notification);
            }
            else
            {
                _context.Post(_ => node.OnNotify(notification), null);
            }
        }
    }
}
