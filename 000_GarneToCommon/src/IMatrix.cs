using System.Threading.Tasks;

namespace GarneTo.Common
{
    /// <summary>
    /// The message hub of the GarneTo app. The app hands one to every gadget through
    /// <see cref="MatrixNode.SetMatrixService"/>; it carries a node's requests to the GarneTo
    /// system service and that service's notifications back to the node.
    /// </summary>
    public interface IMatrix
    {
        /// <summary>
        /// Registers a node under its <see cref="MatrixNode.ContractName"/>.
        /// </summary>
        void RegisterNode(MatrixNode node);

        /// <summary>
        /// Sends an XML request for the given contract and returns the service's XML reply.
        /// </summary>
        Task<string> Request(string contractName, string request);
    }
}
