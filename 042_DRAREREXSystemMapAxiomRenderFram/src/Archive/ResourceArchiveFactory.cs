/*
 * Registers ResourceArchive with Axiom under the type "Resource": each created archive ignores the
 * requested name, and destroying one just disposes it.
 */
using Axiom.FileSystem;

namespace DRAREREX.System.Map.AxiomRenderFramework.Archive
{
    /// <summary>
    /// Фабрика по созданию архива ресурсов
    /// </summary>
    public class ResourceArchiveFactory : ArchiveFactory
    {
        private const string TYPE = "Resource";

        public override string Type => TYPE;

        public override Axiom.FileSystem.Archive CreateInstance(string name)
        {
            return new ResourceArchive(TYPE);
        }

        public override void DestroyInstance(ref Axiom.FileSystem.Archive obj)
        {
            obj.Dispose();
        }
    }
}
