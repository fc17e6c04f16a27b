using System.Threading.Tasks;

namespace GarneTo.Common
{
    /// <summary>
    /// A party on the matrix, known by its contract name.
    /// </summary>
    public abstract class MatrixNode
    {
        protected IMatrix _matrixService;

        /// <summary>
        /// The name under which the GarneTo system service knows this node.
        /// </summary>
        public abstract string ContractName { get; }

        /// <summary>
        /// Keeps the matrix that the app hands in and registers this node with it.
        /// </summary>
        public virtual void SetMatrixService(IMatrix matrixService)
        {
            _matrixService = matrixService;
            _matrixService.RegisterNode(this);
        }

        /// <summary>
        /// Sends an XML request through the matrix for this node's contract and returns the reply.
        /// </summary>
        public Task<string> Request(string request)
        {
            return _matrixService.Request(ContractName, request);
        }

        /// <summary>
        /// A notification that the GarneTo system service pushed to this node.
        /// </summary>
        public virtual void OnNotify(string notification)
        {
        }
    }
}
