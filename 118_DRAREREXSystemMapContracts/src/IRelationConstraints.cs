/*
 * Answers whether a scene entity has a linked entity, and offers Invalidate and Validate calls.
 */
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    public interface IRelationConstraints
    {
        bool HasLinkedEntity(ISceneEntity sceneEntity);

        void Invalidate();

        void Validate();
    }
}
