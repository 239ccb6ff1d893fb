// Stand-in for the Axiom 3D engine's material scripts (*.material in a resource group, read when the groups are
// initialised): each "material Name { technique { pass { ... texture_unit { texture File } } } }" becomes a material
// of MaterialManager. Plain: of a pass only scene_blend alpha_blend, depth_write, depth_check and cull_hardware are
// read, of a texture unit its texture's name; other lines are skipped.
using System.IO;

namespace Axiom.Graphics
{
    internal static class MaterialScript
    {
        public static void Parse(Stream stream, string group)
        {
            Pass pass = null;
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var words = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 2 || (pass == null && words[0] != "material"))
                        continue;
                    switch (words[0])
                    {
                        case "material":
                            // A material already made (by an earlier reading of the script) stays as it is.
                            pass = MaterialManager.Instance.ResourceExists(words[1]) ? null
                                : ((Material)MaterialManager.Instance.Create(words[1], group)).GetTechnique(0).GetPass(0);
                            break;
                        case "scene_blend" when words[1] == "alpha_blend":
                            pass.SetSceneBlending(SceneBlendType.TransparentAlpha);
                            break;
                        case "depth_write":
                            pass.DepthWrite = words[1] == "on";
                            break;
                        case "depth_check":
                            pass.DepthCheck = words[1] == "on";
                            break;
                        case "cull_hardware":
                            pass.CullingMode = words[1] == "none" ? CullingMode.None
                                : words[1] == "clockwise" ? CullingMode.Clockwise : CullingMode.CounterClockwise;
                            break;
                        case "texture":
                            pass.CreateTextureUnitState(words[1]);
                            break;
                    }
                }
            }
        }
    }
}
