/*
 * Plays the sound effect that matches a game action when a candidate for that action is chosen,
 * through one shared instance created on first use. OnCandidateAction reads the action id assigned
 * to the candidate and maps groups of ids to a single FX clip via AudioResources.Play; ids not
 * listed in the switch play nothing.
 */
using Cyrevio.GameLogic.Model;
using UnityEngine;

namespace Common.Unity.Audio.Listener
{
    public class CyrevioCandidateAction
    {
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static CyrevioCandidateAction instance;

        public static CyrevioCandidateAction Instance
        {
            get
            {
                // The first caller builds the instance, and every later read returns that same
                // object.
                if (instance == null)
                {
                    instance = new CyrevioCandidateAction();
                }

                return instance;
            }
        }

        public void OnCandidateAction(Cyrevio.Unity.Components.CyrevioCandidateComponent candidate)
        {
            // The candidate, its AssignedGameAction and the chained action id must all be present;
            // a null anywhere along this chain throws before any sound is chosen.
            CyrevioGameActionId action = candidate.AssignedGameAction.CommonActionId.CyrevioActionId.Value;

            // There is no default branch, so an id not named below plays no sound and raises no
            // error.
            switch (action)
            {
                // Every road placement shares the road clip, whether it happens in the start
                // phase, is free or paid, or belongs to the base, Cak or Seafarer variant.
                case CyrevioGameActionId.Cak_StartPhase_BuildRoad:
                case CyrevioGameActionId.Base_BuildRoad:
                case CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip:
                case CyrevioGameActionId.Seafarer_BuildFreeRoad:
                case CyrevioGameActionId.Base_StartPhase_BuildRoad:
                case CyrevioGameActionId.Base_BuildFreeRoad:
                case CyrevioGameActionId.Base_StartPhase_BuildFreeRoad:
                case CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad:
                    AudioResources.Play(FX.PlaceRoad);
                    break;
                case CyrevioGameActionId.Cak_StartPhase_BuildSettlement:
                case CyrevioGameActionId.Base_BuildSettlement:
                case CyrevioGameActionId.Seafarer_BuildSettlement:
                case CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement:
                // Cak_BarbariansLoseCity is grouped with the settlement builds, so it plays the
                // settlement placement clip.
                case CyrevioGameActionId.Cak_BarbariansLoseCity:
                case CyrevioGameActionId.Base_StartPhase_BuildSettlement:
                case CyrevioGameActionId.CakSf_StartPhase_BuildSettlement:
                    AudioResources.Play(FX.PlaceSettlement);
                    break;
                case CyrevioGameActionId.Cak_StartPhase_BuildCity:
                case CyrevioGameActionId.Base_BuildCity:
                case CyrevioGameActionId.Cak_BuildCity:
                case CyrevioGameActionId.CakSf_StartPhase_BuildCity:
                case CyrevioGameActionId.Cak_Medicine_BuildCity:
                    AudioResources.Play(FX.PlaceCity);
                    break;
                case CyrevioGameActionId.Cak_BuildMetropol:
                    AudioResources.Play(FX.PlaceMetropol);
                    break;
                case CyrevioGameActionId.Seafarer_BuildShip:
                    AudioResources.Play(FX.PlaceShip);
                    break;
                case CyrevioGameActionId.Seafarer_MoveShip:
                    AudioResources.Play(FX.MoveShip);
                    break;
                case CyrevioGameActionId.Cak_BuildWall:
                    AudioResources.Play(FX.PlaceWall);
                    break;
                // Robber and pirate moves and the Bishop progress card all use the robber
                // placement clip.
                case CyrevioGameActionId.Base_Robber_Move:
                case CyrevioGameActionId.Seafarer_RobberPirat_Move:
                case CyrevioGameActionId.Cak_PlayProgressCard_Bishop:
                    AudioResources.Play(FX.PlaceRobber);
                    break;
                // Building a knight and activating one share the activation clip, while moving and
                // upgrading a knight each have their own clip.
                case CyrevioGameActionId.Cak_BuildKnight:
                case CyrevioGameActionId.Cak_ActivateKnight:
                    AudioResources.Play(FX.ActivateKnight);
                    break;
                case CyrevioGameActionId.Cak_MoveKnight:
                    AudioResources.Play(FX.MoveKnight);
                    break;
                case CyrevioGameActionId.Cak_UpgradeKnight:
                    AudioResources.Play(FX.UpgradeKnight);
                    break;
                case CyrevioGameActionId.Seafarer_Treasure_GetACard:
                case CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard:
                case CyrevioGameActionId.CakSf_Treasure_GetACard:
                case CyrevioGameActionId.Seafarer_StartPhase_Treasure_GetACard:
                    AudioResources.Play(FX.ObtainTreasure);
                    break;
            }
        }
    }
}
