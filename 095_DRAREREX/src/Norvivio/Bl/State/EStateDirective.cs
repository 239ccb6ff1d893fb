/*
 * Tells a state to stay neutral, turn off or turn on.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.State {

  public enum EStateDirective {
    [pbr::OriginalName("STATE_DIRECTIVE_NEUTRAL")] StateDirectiveNeutral = 0,
    [pbr::OriginalName("STATE_DIRECTIVE_OFF")] StateDirectiveOff = 1,
    [pbr::OriginalName("STATE_DIRECTIVE_ON")] StateDirectiveOn = 2,
    /// <summary>
    /// TurnOff and TurnOn equal 1 and 2, so each compares equal to the matching StateDirective
    /// member.
    /// </summary>
    [pbr::OriginalName("STATE_DIRECTIVE_OFF", PreferredAlias = false)] TurnOff = 1,
    [pbr::OriginalName("STATE_DIRECTIVE_ON", PreferredAlias = false)] TurnOn = 2,
  }

}
