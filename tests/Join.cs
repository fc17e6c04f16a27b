using System;
using System.IO;
using GarneTo.Common;
using GarneTo.GadgetHost;
using GarneTo.Stubs;
using Xunit;

// The services are singletons, joined anew by each test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarneTo.Tests
{
    /// <summary>
    /// Joins a node as the app does: a matrix over the GarneTo service stand-in, the node's
    /// SetMatrixService, and the service's Init with that node.
    /// </summary>
    internal static class Join
    {
        private class TestNode : MatrixNode
        {
            private readonly string _contractName;
            private readonly Action<string> _onNotify;

            public TestNode(string contractName, Action<string> onNotify)
            {
                _contractName = contractName;
                _onNotify = onNotify;
            }

            public override string ContractName => _contractName;

            public override void OnNotify(string notification) => _onNotify?.Invoke(notification);
        }

        public static MatrixNode Node(GarneToService service, string contractName, Action<string> onNotify = null)
        {
            var node = new TestNode(contractName, onNotify);
            node.SetMatrixService(new Matrix(service));
            return node;
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "garneto-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
