/*
 * One play control behaviour mode. It sets constraints and behaviour, positions play buttons by
 * index, and supplies the normal play button style.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    public interface IPlayControlState
    {
        int PositionDelta { get; }

        int GetPosition(int index);
        void SetConstraints();
        void UpdateBehaviour();
        void InitPlayButtonPositions();

        ISimpleButtonStyle GetPlayButtonStyleForNormalState { get; }
    }
}
