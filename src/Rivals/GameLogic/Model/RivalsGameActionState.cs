using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Rivals.GameLogic.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class RivalsGameActionState : TAbstractBase, TBase
  {
    public RivalsGameActionId Id;

    public BaseDrawStackInteractionActionState DrawStackInteraction;

    public Base_RollDice_GameActionState RolledDice;

    public BaseSelectedFields TargetFields;

    public BaseSelectedFields ResourceDistributionFields;

    public BaseShuffleEventStack AsShuffleEventStack;

    public BaseShuffleDrawStacks AsShuffleDrawStacks;

    public BaseDrawnEventCard AsDrawnEventCard;

    public BaseYearOfPlentyFields AsYearOfPlentyFields;

    public BaseBuildCard BuildCard;

    public int? HandCardIndex;

    public BaseCandidateSelection CandidateSelection;

    public BaseCardBuildResourceCosts BuildCost;

    public BaseBuildRegions RegionSelection;

    public BaseTradeResource Trade;

    public RivalsGameCardState ChosenBoardCard;

    public BaseTradeAdvanceData TradeAdvanceData;

    public List<int> HandCardIndicesPossibleToBePlayed;

    public BaseDrawSelectedCardsGameActionState DrawSelectedCards;

    public int? RequiredAttributeAmount;

    public int? PlayerWithAdvantageID;

    public List<RivalsGameCardState> AffectedCards;

    public BaseSpecialTradeState SpecialTradeState;

    public BaseGoldOnPlentifulHarvest GoldOnPlentifulHarvest;

    public BaseLargeTradeShipData LargeTradeShipData;

    public BaseCardExchange CardExchange;

    public BaseInventionCard InventionCard;

    public BaseEventCardFraternalFeuds AsFraternalFeuds;

    public BaseBuildCandidates AsBuildCandidates;

    public BaseGamelogData GamelogData;

    public BaseFeudCard AsFeud;

    public ThemeRearrangeRegions ThemeRearrangeRegions;

    public EOPBenjaminRegions EopBenjaminRegions;

    public EOPMineralMiningRegions EopMineralMiningRegions;

    public ThemeDrawCardsFromDiscardStack ThemeDrawCardsFromDiscardStack;

    public EOPThreeFieldSystemRegions EopThreeFieldSystemRegions;

    public EOPPlagueSelectedFields EopPlagueSelectedFields;

    public EOPDoctorBathHouseRegion EopDoctorBathHouseRegion;

    public EOGGoldCacheDistributeGold EogGoldCacheDistributeGold;

    public CelebrationResourceChoice CelebrationResourceChoice;

    public EOGMintGoldTrade EogMintGoldTradeRegions;

    public EOPPharmacyRegions EopPharmacyRegions;

    public ThemeBrigandsGainRegions ThemeBrigandsGainRegions;

    public ThemeBrigandsPayRegions ThemeBrigandsPayRegions;

    public EOGMerchantGainRegions EogMerchantGainRegions;

    public EOGMerchantPayRegions EogMerchantPayRegions;

    public ThemePirateShipDestroyShip ThemePirateShipDestroyShip;

    public EOGGiftForThePrince EogGiftForThePrinceGoldGainRegions;

    public EOGGudrunGoldPayRegions EogGudrunGoldPayRegions;

    public EOGTradeMasterGainRegions EogTradeMasterGainRegions;

    public EOGGudrunGoldGainRegions EogGudrunGoldGainRegions;

    public EOTVoyageOfPlunderGainRegions EotVoyageOfPlunderGainRegions;

    public EOTRiots EotRiotsPayRegions;

    public ThemeOnBuildGainResources ThemeOnBuildGainResources;

    public EOTTraitorStealCard EotTraitorStealCard;

    public EOTProtectionAgainstActionCards EotProtectionAgainstActionCards;

    public EOTArcherDestroyUnit EotArcherDestroyUnit;

    public EOTArsonistDestroyBuilding EotArsonistDestroyBuilding;

    public EOTTitheBarn EotTitheBarnContainer;

    public EOTIrmgardContainer EotIrmgardContainer;

    public AIData AiData;

    public Rivals.GameLogic.Model.Cheating.RivalsCheatingGameActionState AsCheatingState;

    public RivalsGameActionState() {
    }

    public RivalsGameActionState(RivalsGameActionId id) : this() {
      this.Id = id;
    }

    public static RivalsGameActionState CreateEmpty()
    {
      return new RivalsGameActionState();
    }

    public RivalsGameActionState Copy(){
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public RivalsGameActionState CopyMeasured(ref int memoryConsumption){
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_id = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Id = (RivalsGameActionId)iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1000:
            if (field.Type == TType.Struct) {
              DrawStackInteraction = new BaseDrawStackInteractionActionState();
              DrawStackInteraction.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1001:
            if (field.Type == TType.Struct) {
              RolledDice = new Base_RollDice_GameActionState();
              RolledDice.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1002:
            if (field.Type == TType.Struct) {
              TargetFields = new BaseSelectedFields();
              TargetFields.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1003:
            if (field.Type == TType.Struct) {
              ResourceDistributionFields = new BaseSelectedFields();
              ResourceDistributionFields.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1004:
            if (field.Type == TType.Struct) {
              AsShuffleEventStack = new BaseShuffleEventStack();
              AsShuffleEventStack.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1005:
            if (field.Type == TType.Struct) {
              AsShuffleDrawStacks = new BaseShuffleDrawStacks();
              AsShuffleDrawStacks.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1006:
            if (field.Type == TType.Struct) {
              AsDrawnEventCard = new BaseDrawnEventCard();
              AsDrawnEventCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1007:
            if (field.Type == TType.Struct) {
              AsYearOfPlentyFields = new BaseYearOfPlentyFields();
              AsYearOfPlentyFields.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1008:
            if (field.Type == TType.Struct) {
              BuildCard = new BaseBuildCard();
              BuildCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1009:
            if (field.Type == TType.I32) {
              HandCardIndex = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1010:
            if (field.Type == TType.Struct) {
              CandidateSelection = new BaseCandidateSelection();
              CandidateSelection.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1011:
            if (field.Type == TType.Struct) {
              BuildCost = new BaseCardBuildResourceCosts();
              BuildCost.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1012:
            if (field.Type == TType.Struct) {
              RegionSelection = new BaseBuildRegions();
              RegionSelection.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1013:
            if (field.Type == TType.Struct) {
              Trade = new BaseTradeResource();
              Trade.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1014:
            if (field.Type == TType.Struct) {
              ChosenBoardCard = new RivalsGameCardState();
              ChosenBoardCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1015:
            if (field.Type == TType.Struct) {
              TradeAdvanceData = new BaseTradeAdvanceData();
              TradeAdvanceData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1016:
            if (field.Type == TType.List) {
              {
                HandCardIndicesPossibleToBePlayed = new List<int>();
                TList _list55 = iprot.ReadListBegin();
                for( int _i56 = 0; _i56 < _list55.Count; ++_i56)
                {
                  int _elem57;
                  _elem57 = iprot.ReadI32();
                  HandCardIndicesPossibleToBePlayed.Add(_elem57);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1017:
            if (field.Type == TType.Struct) {
              DrawSelectedCards = new BaseDrawSelectedCardsGameActionState();
              DrawSelectedCards.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1018:
            if (field.Type == TType.I32) {
              RequiredAttributeAmount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1019:
            if (field.Type == TType.I32) {
              PlayerWithAdvantageID = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1020:
            if (field.Type == TType.List) {
              {
                AffectedCards = new List<RivalsGameCardState>();
                TList _list58 = iprot.ReadListBegin();
                for( int _i59 = 0; _i59 < _list58.Count; ++_i59)
                {
                  RivalsGameCardState _elem60;
                  _elem60 = new RivalsGameCardState();
                  _elem60.Read(iprot);
                  AffectedCards.Add(_elem60);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1021:
            if (field.Type == TType.Struct) {
              SpecialTradeState = new BaseSpecialTradeState();
              SpecialTradeState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1022:
            if (field.Type == TType.Struct) {
              GoldOnPlentifulHarvest = new BaseGoldOnPlentifulHarvest();
              GoldOnPlentifulHarvest.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1023:
            if (field.Type == TType.Struct) {
              LargeTradeShipData = new BaseLargeTradeShipData();
              LargeTradeShipData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1024:
            if (field.Type == TType.Struct) {
              CardExchange = new BaseCardExchange();
              CardExchange.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1025:
            if (field.Type == TType.Struct) {
              InventionCard = new BaseInventionCard();
              InventionCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1026:
            if (field.Type == TType.Struct) {
              AsFraternalFeuds = new BaseEventCardFraternalFeuds();
              AsFraternalFeuds.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1027:
            if (field.Type == TType.Struct) {
              AsBuildCandidates = new BaseBuildCandidates();
              AsBuildCandidates.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1028:
            if (field.Type == TType.Struct) {
              GamelogData = new BaseGamelogData();
              GamelogData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1029:
            if (field.Type == TType.Struct) {
              AsFeud = new BaseFeudCard();
              AsFeud.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1030:
            if (field.Type == TType.Struct) {
              this.ThemeRearrangeRegions = new ThemeRearrangeRegions();
              this.ThemeRearrangeRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1031:
            if (field.Type == TType.Struct) {
              this.EopBenjaminRegions = new EOPBenjaminRegions();
              this.EopBenjaminRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1032:
            if (field.Type == TType.Struct) {
              this.EopMineralMiningRegions = new EOPMineralMiningRegions();
              this.EopMineralMiningRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1033:
            if (field.Type == TType.Struct) {
              this.ThemeDrawCardsFromDiscardStack = new ThemeDrawCardsFromDiscardStack();
              this.ThemeDrawCardsFromDiscardStack.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1034:
            if (field.Type == TType.Struct) {
              this.EopThreeFieldSystemRegions = new EOPThreeFieldSystemRegions();
              this.EopThreeFieldSystemRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1035:
            if (field.Type == TType.Struct) {
              this.EopPlagueSelectedFields = new EOPPlagueSelectedFields();
              this.EopPlagueSelectedFields.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1036:
            if (field.Type == TType.Struct) {
              this.EopDoctorBathHouseRegion = new EOPDoctorBathHouseRegion();
              this.EopDoctorBathHouseRegion.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1037:
            if (field.Type == TType.Struct) {
              this.EogGoldCacheDistributeGold = new EOGGoldCacheDistributeGold();
              this.EogGoldCacheDistributeGold.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1038:
            if (field.Type == TType.Struct) {
              this.CelebrationResourceChoice = new CelebrationResourceChoice();
              this.CelebrationResourceChoice.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1039:
            if (field.Type == TType.Struct) {
              this.EogMintGoldTradeRegions = new EOGMintGoldTrade();
              this.EogMintGoldTradeRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1040:
            if (field.Type == TType.Struct) {
              this.EopPharmacyRegions = new EOPPharmacyRegions();
              this.EopPharmacyRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1041:
            if (field.Type == TType.Struct) {
              this.ThemeBrigandsGainRegions = new ThemeBrigandsGainRegions();
              this.ThemeBrigandsGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1042:
            if (field.Type == TType.Struct) {
              this.ThemeBrigandsPayRegions = new ThemeBrigandsPayRegions();
              this.ThemeBrigandsPayRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1043:
            if (field.Type == TType.Struct) {
              this.EogMerchantGainRegions = new EOGMerchantGainRegions();
              this.EogMerchantGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1044:
            if (field.Type == TType.Struct) {
              this.EogMerchantPayRegions = new EOGMerchantPayRegions();
              this.EogMerchantPayRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1045:
            if (field.Type == TType.Struct) {
              this.ThemePirateShipDestroyShip = new ThemePirateShipDestroyShip();
              this.ThemePirateShipDestroyShip.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1046:
            if (field.Type == TType.Struct) {
              this.EogGiftForThePrinceGoldGainRegions = new EOGGiftForThePrince();
              this.EogGiftForThePrinceGoldGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1047:
            if (field.Type == TType.Struct) {
              this.EogGudrunGoldPayRegions = new EOGGudrunGoldPayRegions();
              this.EogGudrunGoldPayRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1048:
            if (field.Type == TType.Struct) {
              this.EogTradeMasterGainRegions = new EOGTradeMasterGainRegions();
              this.EogTradeMasterGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1049:
            if (field.Type == TType.Struct) {
              this.EogGudrunGoldGainRegions = new EOGGudrunGoldGainRegions();
              this.EogGudrunGoldGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1050:
            if (field.Type == TType.Struct) {
              this.EotVoyageOfPlunderGainRegions = new EOTVoyageOfPlunderGainRegions();
              this.EotVoyageOfPlunderGainRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1051:
            if (field.Type == TType.Struct) {
              this.EotRiotsPayRegions = new EOTRiots();
              this.EotRiotsPayRegions.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1052:
            if (field.Type == TType.Struct) {
              this.ThemeOnBuildGainResources = new ThemeOnBuildGainResources();
              this.ThemeOnBuildGainResources.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1053:
            if (field.Type == TType.Struct) {
              this.EotTraitorStealCard = new EOTTraitorStealCard();
              this.EotTraitorStealCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1054:
            if (field.Type == TType.Struct) {
              this.EotProtectionAgainstActionCards = new EOTProtectionAgainstActionCards();
              this.EotProtectionAgainstActionCards.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1055:
            if (field.Type == TType.Struct) {
              this.EotArcherDestroyUnit = new EOTArcherDestroyUnit();
              this.EotArcherDestroyUnit.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1056:
            if (field.Type == TType.Struct) {
              this.EotArsonistDestroyBuilding = new EOTArsonistDestroyBuilding();
              this.EotArsonistDestroyBuilding.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1057:
            if (field.Type == TType.Struct) {
              this.EotTitheBarnContainer = new EOTTitheBarn();
              this.EotTitheBarnContainer.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1058:
            if (field.Type == TType.Struct) {
              this.EotIrmgardContainer = new EOTIrmgardContainer();
              this.EotIrmgardContainer.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 1100:
            if (field.Type == TType.Struct) {
              this.AiData = new AIData();
              this.AiData.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9000:
            if (field.Type == TType.Struct) {
              this.AsCheatingState = new Rivals.GameLogic.Model.Cheating.RivalsCheatingGameActionState();
              this.AsCheatingState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsGameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Id);
      oprot.WriteFieldEnd();
      if (DrawStackInteraction != null) {
        field.Name = "drawStackInteraction";
        field.Type = TType.Struct;
        field.ID = 1000;
        oprot.WriteFieldBegin(field);
        DrawStackInteraction.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RolledDice != null) {
        field.Name = "rolledDice";
        field.Type = TType.Struct;
        field.ID = 1001;
        oprot.WriteFieldBegin(field);
        RolledDice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (TargetFields != null) {
        field.Name = "targetFields";
        field.Type = TType.Struct;
        field.ID = 1002;
        oprot.WriteFieldBegin(field);
        TargetFields.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ResourceDistributionFields != null) {
        field.Name = "resourceDistributionFields";
        field.Type = TType.Struct;
        field.ID = 1003;
        oprot.WriteFieldBegin(field);
        ResourceDistributionFields.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsShuffleEventStack != null) {
        field.Name = "asShuffleEventStack";
        field.Type = TType.Struct;
        field.ID = 1004;
        oprot.WriteFieldBegin(field);
        AsShuffleEventStack.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsShuffleDrawStacks != null) {
        field.Name = "asShuffleDrawStacks";
        field.Type = TType.Struct;
        field.ID = 1005;
        oprot.WriteFieldBegin(field);
        AsShuffleDrawStacks.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsDrawnEventCard != null) {
        field.Name = "asDrawnEventCard";
        field.Type = TType.Struct;
        field.ID = 1006;
        oprot.WriteFieldBegin(field);
        AsDrawnEventCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsYearOfPlentyFields != null) {
        field.Name = "asYearOfPlentyFields";
        field.Type = TType.Struct;
        field.ID = 1007;
        oprot.WriteFieldBegin(field);
        AsYearOfPlentyFields.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (BuildCard != null) {
        field.Name = "buildCard";
        field.Type = TType.Struct;
        field.ID = 1008;
        oprot.WriteFieldBegin(field);
        BuildCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (HandCardIndex != null) {
        field.Name = "handCardIndex";
        field.Type = TType.I32;
        field.ID = 1009;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)HandCardIndex);
        oprot.WriteFieldEnd();
      }
      if (CandidateSelection != null) {
        field.Name = "candidateSelection";
        field.Type = TType.Struct;
        field.ID = 1010;
        oprot.WriteFieldBegin(field);
        CandidateSelection.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (BuildCost != null) {
        field.Name = "buildCost";
        field.Type = TType.Struct;
        field.ID = 1011;
        oprot.WriteFieldBegin(field);
        BuildCost.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RegionSelection != null) {
        field.Name = "regionSelection";
        field.Type = TType.Struct;
        field.ID = 1012;
        oprot.WriteFieldBegin(field);
        RegionSelection.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Trade != null) {
        field.Name = "trade";
        field.Type = TType.Struct;
        field.ID = 1013;
        oprot.WriteFieldBegin(field);
        Trade.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ChosenBoardCard != null) {
        field.Name = "chosenBoardCard";
        field.Type = TType.Struct;
        field.ID = 1014;
        oprot.WriteFieldBegin(field);
        ChosenBoardCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (TradeAdvanceData != null) {
        field.Name = "tradeAdvanceData";
        field.Type = TType.Struct;
        field.ID = 1015;
        oprot.WriteFieldBegin(field);
        TradeAdvanceData.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (HandCardIndicesPossibleToBePlayed != null) {
        field.Name = "handCardIndicesPossibleToBePlayed";
        field.Type = TType.List;
        field.ID = 1016;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, HandCardIndicesPossibleToBePlayed.Count));
          foreach (int _iter61 in HandCardIndicesPossibleToBePlayed)
          {
            oprot.WriteI32(_iter61);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (DrawSelectedCards != null) {
        field.Name = "drawSelectedCards";
        field.Type = TType.Struct;
        field.ID = 1017;
        oprot.WriteFieldBegin(field);
        DrawSelectedCards.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RequiredAttributeAmount != null) {
        field.Name = "requiredAttributeAmount";
        field.Type = TType.I32;
        field.ID = 1018;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)RequiredAttributeAmount);
        oprot.WriteFieldEnd();
      }
      if (PlayerWithAdvantageID != null) {
        field.Name = "playerWithAdvantageID";
        field.Type = TType.I32;
        field.ID = 1019;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)PlayerWithAdvantageID);
        oprot.WriteFieldEnd();
      }
      if (AffectedCards != null) {
        field.Name = "affectedCards";
        field.Type = TType.List;
        field.ID = 1020;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, AffectedCards.Count));
          foreach (RivalsGameCardState _iter62 in AffectedCards)
          {
            _iter62.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SpecialTradeState != null) {
        field.Name = "specialTradeState";
        field.Type = TType.Struct;
        field.ID = 1021;
        oprot.WriteFieldBegin(field);
        SpecialTradeState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GoldOnPlentifulHarvest != null) {
        field.Name = "goldOnPlentifulHarvest";
        field.Type = TType.Struct;
        field.ID = 1022;
        oprot.WriteFieldBegin(field);
        GoldOnPlentifulHarvest.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (LargeTradeShipData != null) {
        field.Name = "largeTradeShipData";
        field.Type = TType.Struct;
        field.ID = 1023;
        oprot.WriteFieldBegin(field);
        LargeTradeShipData.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (CardExchange != null) {
        field.Name = "cardExchange";
        field.Type = TType.Struct;
        field.ID = 1024;
        oprot.WriteFieldBegin(field);
        CardExchange.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (InventionCard != null) {
        field.Name = "inventionCard";
        field.Type = TType.Struct;
        field.ID = 1025;
        oprot.WriteFieldBegin(field);
        InventionCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsFraternalFeuds != null) {
        field.Name = "asFraternalFeuds";
        field.Type = TType.Struct;
        field.ID = 1026;
        oprot.WriteFieldBegin(field);
        AsFraternalFeuds.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsBuildCandidates != null) {
        field.Name = "asBuildCandidates";
        field.Type = TType.Struct;
        field.ID = 1027;
        oprot.WriteFieldBegin(field);
        AsBuildCandidates.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GamelogData != null) {
        field.Name = "gamelogData";
        field.Type = TType.Struct;
        field.ID = 1028;
        oprot.WriteFieldBegin(field);
        GamelogData.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsFeud != null) {
        field.Name = "asFeud";
        field.Type = TType.Struct;
        field.ID = 1029;
        oprot.WriteFieldBegin(field);
        AsFeud.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemeRearrangeRegions != null) {
        field.Name = "themeRearrangeRegions";
        field.Type = TType.Struct;
        field.ID = 1030;
        oprot.WriteFieldBegin(field);
        this.ThemeRearrangeRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (EopBenjaminRegions != null) {
        field.Name = "eopBenjaminRegions";
        field.Type = TType.Struct;
        field.ID = 1031;
        oprot.WriteFieldBegin(field);
        EopBenjaminRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (EopMineralMiningRegions != null) {
        field.Name = "eopMineralMiningRegions";
        field.Type = TType.Struct;
        field.ID = 1032;
        oprot.WriteFieldBegin(field);
        EopMineralMiningRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemeDrawCardsFromDiscardStack != null) {
        field.Name = "themeDrawCardsFromDiscardStack";
        field.Type = TType.Struct;
        field.ID = 1033;
        oprot.WriteFieldBegin(field);
        this.ThemeDrawCardsFromDiscardStack.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EopThreeFieldSystemRegions != null) {
        field.Name = "eopThreeFieldSystemRegions";
        field.Type = TType.Struct;
        field.ID = 1034;
        oprot.WriteFieldBegin(field);
        this.EopThreeFieldSystemRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EopPlagueSelectedFields != null) {
        field.Name = "eopPlagueSelectedFields";
        field.Type = TType.Struct;
        field.ID = 1035;
        oprot.WriteFieldBegin(field);
        this.EopPlagueSelectedFields.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EopDoctorBathHouseRegion != null) {
        field.Name = "eopDoctorBathHouseRegion";
        field.Type = TType.Struct;
        field.ID = 1036;
        oprot.WriteFieldBegin(field);
        this.EopDoctorBathHouseRegion.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogGoldCacheDistributeGold != null) {
        field.Name = "eogGoldCacheDistributeGold";
        field.Type = TType.Struct;
        field.ID = 1037;
        oprot.WriteFieldBegin(field);
        this.EogGoldCacheDistributeGold.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.CelebrationResourceChoice != null) {
        field.Name = "celebrationResourceChoice";
        field.Type = TType.Struct;
        field.ID = 1038;
        oprot.WriteFieldBegin(field);
        this.CelebrationResourceChoice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogMintGoldTradeRegions != null) {
        field.Name = "eogMintGoldTradeRegions";
        field.Type = TType.Struct;
        field.ID = 1039;
        oprot.WriteFieldBegin(field);
        this.EogMintGoldTradeRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EopPharmacyRegions != null) {
        field.Name = "eopPharmacyRegions";
        field.Type = TType.Struct;
        field.ID = 1040;
        oprot.WriteFieldBegin(field);
        this.EopPharmacyRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemeBrigandsGainRegions != null) {
        field.Name = "themeBrigandsGainRegions";
        field.Type = TType.Struct;
        field.ID = 1041;
        oprot.WriteFieldBegin(field);
        this.ThemeBrigandsGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemeBrigandsPayRegions != null) {
        field.Name = "themeBrigandsPayRegions";
        field.Type = TType.Struct;
        field.ID = 1042;
        oprot.WriteFieldBegin(field);
        this.ThemeBrigandsPayRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogMerchantGainRegions != null) {
        field.Name = "eogMerchantGainRegions";
        field.Type = TType.Struct;
        field.ID = 1043;
        oprot.WriteFieldBegin(field);
        this.EogMerchantGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogMerchantPayRegions != null) {
        field.Name = "eogMerchantPayRegions";
        field.Type = TType.Struct;
        field.ID = 1044;
        oprot.WriteFieldBegin(field);
        this.EogMerchantPayRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemePirateShipDestroyShip != null) {
        field.Name = "themePirateShipDestroyShip";
        field.Type = TType.Struct;
        field.ID = 1045;
        oprot.WriteFieldBegin(field);
        this.ThemePirateShipDestroyShip.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogGiftForThePrinceGoldGainRegions != null) {
        field.Name = "eogGiftForThePrinceGoldGainRegions";
        field.Type = TType.Struct;
        field.ID = 1046;
        oprot.WriteFieldBegin(field);
        this.EogGiftForThePrinceGoldGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogGudrunGoldPayRegions != null) {
        field.Name = "eogGudrunGoldPayRegions";
        field.Type = TType.Struct;
        field.ID = 1047;
        oprot.WriteFieldBegin(field);
        this.EogGudrunGoldPayRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogTradeMasterGainRegions != null) {
        field.Name = "eogTradeMasterGainRegions";
        field.Type = TType.Struct;
        field.ID = 1048;
        oprot.WriteFieldBegin(field);
        this.EogTradeMasterGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EogGudrunGoldGainRegions != null) {
        field.Name = "eogGudrunGoldGainRegions";
        field.Type = TType.Struct;
        field.ID = 1049;
        oprot.WriteFieldBegin(field);
        this.EogGudrunGoldGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotVoyageOfPlunderGainRegions != null) {
        field.Name = "eotVoyageOfPlunderGainRegions";
        field.Type = TType.Struct;
        field.ID = 1050;
        oprot.WriteFieldBegin(field);
        this.EotVoyageOfPlunderGainRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotRiotsPayRegions != null) {
        field.Name = "eotRiotsPayRegions";
        field.Type = TType.Struct;
        field.ID = 1051;
        oprot.WriteFieldBegin(field);
        this.EotRiotsPayRegions.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.ThemeOnBuildGainResources != null) {
        field.Name = "themeOnBuildGainResources";
        field.Type = TType.Struct;
        field.ID = 1052;
        oprot.WriteFieldBegin(field);
        this.ThemeOnBuildGainResources.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotTraitorStealCard != null) {
        field.Name = "eotTraitorStealCard";
        field.Type = TType.Struct;
        field.ID = 1053;
        oprot.WriteFieldBegin(field);
        this.EotTraitorStealCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotProtectionAgainstActionCards != null) {
        field.Name = "eotProtectionAgainstActionCards";
        field.Type = TType.Struct;
        field.ID = 1054;
        oprot.WriteFieldBegin(field);
        this.EotProtectionAgainstActionCards.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotArcherDestroyUnit != null) {
        field.Name = "eotArcherDestroyUnit";
        field.Type = TType.Struct;
        field.ID = 1055;
        oprot.WriteFieldBegin(field);
        this.EotArcherDestroyUnit.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotArsonistDestroyBuilding != null) {
        field.Name = "eotArsonistDestroyBuilding";
        field.Type = TType.Struct;
        field.ID = 1056;
        oprot.WriteFieldBegin(field);
        this.EotArsonistDestroyBuilding.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotTitheBarnContainer != null) {
        field.Name = "eotTitheBarnContainer";
        field.Type = TType.Struct;
        field.ID = 1057;
        oprot.WriteFieldBegin(field);
        this.EotTitheBarnContainer.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.EotIrmgardContainer != null) {
        field.Name = "eotIrmgardContainer";
        field.Type = TType.Struct;
        field.ID = 1058;
        oprot.WriteFieldBegin(field);
        this.EotIrmgardContainer.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AiData != null) {
        field.Name = "aiData";
        field.Type = TType.Struct;
        field.ID = 1100;
        oprot.WriteFieldBegin(field);
        AiData.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (AsCheatingState != null) {
        field.Name = "asCheatingState";
        field.Type = TType.Struct;
        field.ID = 9000;
        oprot.WriteFieldBegin(field);
        AsCheatingState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsGameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(Id, other.Id)
        && System.Object.Equals(DrawStackInteraction, other.DrawStackInteraction)
        && System.Object.Equals(RolledDice, other.RolledDice)
        && System.Object.Equals(TargetFields, other.TargetFields)
        && System.Object.Equals(ResourceDistributionFields, other.ResourceDistributionFields)
        && System.Object.Equals(AsShuffleEventStack, other.AsShuffleEventStack)
        && System.Object.Equals(AsShuffleDrawStacks, other.AsShuffleDrawStacks)
        && System.Object.Equals(AsDrawnEventCard, other.AsDrawnEventCard)
        && System.Object.Equals(AsYearOfPlentyFields, other.AsYearOfPlentyFields)
        && System.Object.Equals(BuildCard, other.BuildCard)
        && System.Object.Equals(HandCardIndex, other.HandCardIndex)
        && System.Object.Equals(CandidateSelection, other.CandidateSelection)
        && System.Object.Equals(BuildCost, other.BuildCost)
        && System.Object.Equals(RegionSelection, other.RegionSelection)
        && System.Object.Equals(Trade, other.Trade)
        && System.Object.Equals(ChosenBoardCard, other.ChosenBoardCard)
        && System.Object.Equals(TradeAdvanceData, other.TradeAdvanceData)
        && TCollections.Equals(HandCardIndicesPossibleToBePlayed, other.HandCardIndicesPossibleToBePlayed)
        && System.Object.Equals(DrawSelectedCards, other.DrawSelectedCards)
        && System.Object.Equals(RequiredAttributeAmount, other.RequiredAttributeAmount)
        && System.Object.Equals(PlayerWithAdvantageID, other.PlayerWithAdvantageID)
        && TCollections.Equals(AffectedCards, other.AffectedCards)
        && System.Object.Equals(SpecialTradeState, other.SpecialTradeState)
        && System.Object.Equals(GoldOnPlentifulHarvest, other.GoldOnPlentifulHarvest)
        && System.Object.Equals(LargeTradeShipData, other.LargeTradeShipData)
        && System.Object.Equals(CardExchange, other.CardExchange)
        && System.Object.Equals(InventionCard, other.InventionCard)
        && System.Object.Equals(AsFraternalFeuds, other.AsFraternalFeuds)
        && System.Object.Equals(AsBuildCandidates, other.AsBuildCandidates)
        && System.Object.Equals(GamelogData, other.GamelogData)
        && System.Object.Equals(AsFeud, other.AsFeud)
        && System.Object.Equals(ThemeRearrangeRegions, other.ThemeRearrangeRegions)
        && System.Object.Equals(EopBenjaminRegions, other.EopBenjaminRegions)
        && System.Object.Equals(EopMineralMiningRegions, other.EopMineralMiningRegions)
        && System.Object.Equals(ThemeDrawCardsFromDiscardStack, other.ThemeDrawCardsFromDiscardStack)
        && System.Object.Equals(EopThreeFieldSystemRegions, other.EopThreeFieldSystemRegions)
        && System.Object.Equals(EopPlagueSelectedFields, other.EopPlagueSelectedFields)
        && System.Object.Equals(EopDoctorBathHouseRegion, other.EopDoctorBathHouseRegion)
        && System.Object.Equals(EogGoldCacheDistributeGold, other.EogGoldCacheDistributeGold)
        && System.Object.Equals(CelebrationResourceChoice, other.CelebrationResourceChoice)
        && System.Object.Equals(EogMintGoldTradeRegions, other.EogMintGoldTradeRegions)
        && System.Object.Equals(EopPharmacyRegions, other.EopPharmacyRegions)
        && System.Object.Equals(ThemeBrigandsGainRegions, other.ThemeBrigandsGainRegions)
        && System.Object.Equals(ThemeBrigandsPayRegions, other.ThemeBrigandsPayRegions)
        && System.Object.Equals(EogMerchantGainRegions, other.EogMerchantGainRegions)
        && System.Object.Equals(EogMerchantPayRegions, other.EogMerchantPayRegions)
        && System.Object.Equals(ThemePirateShipDestroyShip, other.ThemePirateShipDestroyShip)
        && System.Object.Equals(EogGiftForThePrinceGoldGainRegions, other.EogGiftForThePrinceGoldGainRegions)
        && System.Object.Equals(EogGudrunGoldPayRegions, other.EogGudrunGoldPayRegions)
        && System.Object.Equals(EogTradeMasterGainRegions, other.EogTradeMasterGainRegions)
        && System.Object.Equals(EogGudrunGoldGainRegions, other.EogGudrunGoldGainRegions)
        && System.Object.Equals(EotVoyageOfPlunderGainRegions, other.EotVoyageOfPlunderGainRegions)
        && System.Object.Equals(EotRiotsPayRegions, other.EotRiotsPayRegions)
        && System.Object.Equals(ThemeOnBuildGainResources, other.ThemeOnBuildGainResources)
        && System.Object.Equals(EotTraitorStealCard, other.EotTraitorStealCard)
        && System.Object.Equals(EotProtectionAgainstActionCards, other.EotProtectionAgainstActionCards)
        && System.Object.Equals(EotArcherDestroyUnit, other.EotArcherDestroyUnit)
        && System.Object.Equals(EotArsonistDestroyBuilding, other.EotArsonistDestroyBuilding)
        && System.Object.Equals(EotTitheBarnContainer, other.EotTitheBarnContainer)
        && System.Object.Equals(EotIrmgardContainer, other.EotIrmgardContainer)
        && System.Object.Equals(AiData, other.AiData)
        && System.Object.Equals(AsCheatingState, other.AsCheatingState);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        hashcode = (hashcode * 397) ^ ((DrawStackInteraction == null) ? 0 : DrawStackInteraction.GetHashCode());
        hashcode = (hashcode * 397) ^ ((RolledDice == null) ? 0 : RolledDice.GetHashCode());
        hashcode = (hashcode * 397) ^ ((TargetFields == null) ? 0 : TargetFields.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ResourceDistributionFields == null) ? 0 : ResourceDistributionFields.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsShuffleEventStack == null) ? 0 : AsShuffleEventStack.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsShuffleDrawStacks == null) ? 0 : AsShuffleDrawStacks.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsDrawnEventCard == null) ? 0 : AsDrawnEventCard.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsYearOfPlentyFields == null) ? 0 : AsYearOfPlentyFields.GetHashCode());
        hashcode = (hashcode * 397) ^ ((BuildCard == null) ? 0 : BuildCard.GetHashCode());
        hashcode = (hashcode * 397) ^ ((HandCardIndex == null) ? 0 : HandCardIndex.GetHashCode());
        hashcode = (hashcode * 397) ^ ((CandidateSelection == null) ? 0 : CandidateSelection.GetHashCode());
        hashcode = (hashcode * 397) ^ ((BuildCost == null) ? 0 : BuildCost.GetHashCode());
        hashcode = (hashcode * 397) ^ ((RegionSelection == null) ? 0 : RegionSelection.GetHashCode());
        hashcode = (hashcode * 397) ^ ((Trade == null) ? 0 : Trade.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ChosenBoardCard == null) ? 0 : ChosenBoardCard.GetHashCode());
        hashcode = (hashcode * 397) ^ ((TradeAdvanceData == null) ? 0 : TradeAdvanceData.GetHashCode());
        hashcode = (hashcode * 397) ^ ((HandCardIndicesPossibleToBePlayed == null) ? 0 : TCollections.GetHashCode(HandCardIndicesPossibleToBePlayed));
        hashcode = (hashcode * 397) ^ ((DrawSelectedCards == null) ? 0 : DrawSelectedCards.GetHashCode());
        hashcode = (hashcode * 397) ^ ((RequiredAttributeAmount == null) ? 0 : RequiredAttributeAmount.GetHashCode());
        hashcode = (hashcode * 397) ^ ((PlayerWithAdvantageID == null) ? 0 : PlayerWithAdvantageID.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AffectedCards == null) ? 0 : TCollections.GetHashCode(AffectedCards));
        hashcode = (hashcode * 397) ^ ((SpecialTradeState == null) ? 0 : SpecialTradeState.GetHashCode());
        hashcode = (hashcode * 397) ^ ((GoldOnPlentifulHarvest == null) ? 0 : GoldOnPlentifulHarvest.GetHashCode());
        hashcode = (hashcode * 397) ^ ((LargeTradeShipData == null) ? 0 : LargeTradeShipData.GetHashCode());
        hashcode = (hashcode * 397) ^ ((CardExchange == null) ? 0 : CardExchange.GetHashCode());
        hashcode = (hashcode * 397) ^ ((InventionCard == null) ? 0 : InventionCard.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsFraternalFeuds == null) ? 0 : AsFraternalFeuds.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsBuildCandidates == null) ? 0 : AsBuildCandidates.GetHashCode());
        hashcode = (hashcode * 397) ^ ((GamelogData == null) ? 0 : GamelogData.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsFeud == null) ? 0 : AsFeud.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeRearrangeRegions == null) ? 0 : ThemeRearrangeRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopBenjaminRegions == null) ? 0 : EopBenjaminRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopMineralMiningRegions == null) ? 0 : EopMineralMiningRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeDrawCardsFromDiscardStack == null) ? 0 : ThemeDrawCardsFromDiscardStack.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopThreeFieldSystemRegions == null) ? 0 : EopThreeFieldSystemRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopPlagueSelectedFields == null) ? 0 : EopPlagueSelectedFields.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopDoctorBathHouseRegion == null) ? 0 : EopDoctorBathHouseRegion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogGoldCacheDistributeGold == null) ? 0 : EogGoldCacheDistributeGold.GetHashCode());
        hashcode = (hashcode * 397) ^ ((CelebrationResourceChoice == null) ? 0 : CelebrationResourceChoice.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogMintGoldTradeRegions == null) ? 0 : EogMintGoldTradeRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EopPharmacyRegions == null) ? 0 : EopPharmacyRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeBrigandsGainRegions == null) ? 0 : ThemeBrigandsGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeBrigandsPayRegions == null) ? 0 : ThemeBrigandsPayRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogMerchantGainRegions == null) ? 0 : EogMerchantGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogMerchantPayRegions == null) ? 0 : EogMerchantPayRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemePirateShipDestroyShip == null) ? 0 : ThemePirateShipDestroyShip.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogGiftForThePrinceGoldGainRegions == null) ? 0 : EogGiftForThePrinceGoldGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogGudrunGoldPayRegions == null) ? 0 : EogGudrunGoldPayRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogTradeMasterGainRegions == null) ? 0 : EogTradeMasterGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EogGudrunGoldGainRegions == null) ? 0 : EogGudrunGoldGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotVoyageOfPlunderGainRegions == null) ? 0 : EotVoyageOfPlunderGainRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotRiotsPayRegions == null) ? 0 : EotRiotsPayRegions.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeOnBuildGainResources == null) ? 0 : ThemeOnBuildGainResources.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotTraitorStealCard == null) ? 0 : EotTraitorStealCard.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotProtectionAgainstActionCards == null) ? 0 : EotProtectionAgainstActionCards.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotArcherDestroyUnit == null) ? 0 : EotArcherDestroyUnit.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotArsonistDestroyBuilding == null) ? 0 : EotArsonistDestroyBuilding.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotTitheBarnContainer == null) ? 0 : EotTitheBarnContainer.GetHashCode());
        hashcode = (hashcode * 397) ^ ((EotIrmgardContainer == null) ? 0 : EotIrmgardContainer.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AiData == null) ? 0 : AiData.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AsCheatingState == null) ? 0 : AsCheatingState.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RivalsGameActionState(");
      __sb.Append(", Id: ");
      __sb.Append(Id);
      if (DrawStackInteraction != null) {
        __sb.Append(", DrawStackInteraction: ");
        __sb.Append(DrawStackInteraction);
      }
      if (RolledDice != null) {
        __sb.Append(", RolledDice: ");
        __sb.Append(RolledDice);
      }
      if (TargetFields != null) {
        __sb.Append(", TargetFields: ");
        __sb.Append(TargetFields);
      }
      if (ResourceDistributionFields != null) {
        __sb.Append(", ResourceDistributionFields: ");
        __sb.Append(ResourceDistributionFields);
      }
      if (AsShuffleEventStack != null) {
        __sb.Append(", AsShuffleEventStack: ");
        __sb.Append(AsShuffleEventStack);
      }
      if (AsShuffleDrawStacks != null) {
        __sb.Append(", AsShuffleDrawStacks: ");
        __sb.Append(AsShuffleDrawStacks);
      }
      if (AsDrawnEventCard != null) {
        __sb.Append(", AsDrawnEventCard: ");
        __sb.Append(AsDrawnEventCard);
      }
      if (AsYearOfPlentyFields != null) {
        __sb.Append(", AsYearOfPlentyFields: ");
        __sb.Append(AsYearOfPlentyFields);
      }
      if (BuildCard != null) {
        __sb.Append(", BuildCard: ");
        __sb.Append(BuildCard);
      }
      if (HandCardIndex != null) {
        __sb.Append(", HandCardIndex: ");
        __sb.Append(HandCardIndex);
      }
      if (CandidateSelection != null) {
        __sb.Append(", CandidateSelection: ");
        __sb.Append(CandidateSelection);
      }
      if (BuildCost != null) {
        __sb.Append(", BuildCost: ");
        __sb.Append(BuildCost);
      }
      if (RegionSelection != null) {
        __sb.Append(", RegionSelection: ");
        __sb.Append(RegionSelection);
      }
      if (Trade != null) {
        __sb.Append(", Trade: ");
        __sb.Append(Trade);
      }
      if (ChosenBoardCard != null) {
        __sb.Append(", ChosenBoardCard: ");
        __sb.Append(ChosenBoardCard== null ? "<null>" : ChosenBoardCard.ToString());
      }
      if (TradeAdvanceData != null) {
        __sb.Append(", TradeAdvanceData: ");
        __sb.Append(TradeAdvanceData);
      }
      if (HandCardIndicesPossibleToBePlayed != null) {
        __sb.Append(", HandCardIndicesPossibleToBePlayed: ");
        __sb.Append(HandCardIndicesPossibleToBePlayed);
      }
      if (DrawSelectedCards != null) {
        __sb.Append(", DrawSelectedCards: ");
        __sb.Append(DrawSelectedCards);
      }
      if (RequiredAttributeAmount != null) {
        __sb.Append(", RequiredAttributeAmount: ");
        __sb.Append(RequiredAttributeAmount);
      }
      if (PlayerWithAdvantageID != null) {
        __sb.Append(", PlayerWithAdvantageID: ");
        __sb.Append(PlayerWithAdvantageID);
      }
      if (AffectedCards != null) {
        __sb.Append(", AffectedCards: ");
        __sb.Append(AffectedCards);
      }
      if (SpecialTradeState != null) {
        __sb.Append(", SpecialTradeState: ");
        __sb.Append(SpecialTradeState);
      }
      if (GoldOnPlentifulHarvest != null) {
        __sb.Append(", GoldOnPlentifulHarvest: ");
        __sb.Append(GoldOnPlentifulHarvest);
      }
      if (LargeTradeShipData != null) {
        __sb.Append(", LargeTradeShipData: ");
        __sb.Append(LargeTradeShipData);
      }
      if (CardExchange != null) {
        __sb.Append(", CardExchange: ");
        __sb.Append(CardExchange);
      }
      if (InventionCard != null) {
        __sb.Append(", InventionCard: ");
        __sb.Append(InventionCard);
      }
      if (AsFraternalFeuds != null) {
        __sb.Append(", AsFraternalFeuds: ");
        __sb.Append(AsFraternalFeuds);
      }
      if (AsBuildCandidates != null) {
        __sb.Append(", AsBuildCandidates: ");
        __sb.Append(AsBuildCandidates);
      }
      if (GamelogData != null) {
        __sb.Append(", GamelogData: ");
        __sb.Append(GamelogData);
      }
      if (AsFeud != null) {
        __sb.Append(", AsFeud: ");
        __sb.Append(AsFeud);
      }
      if (this.ThemeRearrangeRegions != null) {
        __sb.Append(", ThemeRearrangeRegions: ");
        __sb.Append(this.ThemeRearrangeRegions);
      }
      if (EopBenjaminRegions != null) {
        __sb.Append(", EopBenjaminRegions: ");
        __sb.Append(EopBenjaminRegions);
      }
      if (EopMineralMiningRegions != null) {
        __sb.Append(", EopMineralMiningRegions: ");
        __sb.Append(EopMineralMiningRegions);
      }
      if (this.ThemeDrawCardsFromDiscardStack != null) {
        __sb.Append(", ThemeDrawCardsFromDiscardStack: ");
        __sb.Append(this.ThemeDrawCardsFromDiscardStack);
      }
      if (this.EopThreeFieldSystemRegions != null) {
        __sb.Append(", EopThreeFieldSystemRegions: ");
        __sb.Append(this.EopThreeFieldSystemRegions);
      }
      if (this.EopPlagueSelectedFields != null) {
        __sb.Append(", EopPlagueSelectedFields: ");
        __sb.Append(this.EopPlagueSelectedFields);
      }
      if (this.EopDoctorBathHouseRegion != null) {
        __sb.Append(", EopDoctorBathHouseRegion: ");
        __sb.Append(this.EopDoctorBathHouseRegion);
      }
      if (this.EogGoldCacheDistributeGold != null) {
        __sb.Append(", EogGoldCacheDistributeGold: ");
        __sb.Append(this.EogGoldCacheDistributeGold);
      }
      if (this.CelebrationResourceChoice != null) {
        __sb.Append(", CelebrationResourceChoice: ");
        __sb.Append(this.CelebrationResourceChoice);
      }
      if (this.EogMintGoldTradeRegions != null) {
        __sb.Append(", EogMintGoldTradeRegions: ");
        __sb.Append(this.EogMintGoldTradeRegions);
      }
      if (this.EopPharmacyRegions != null) {
        __sb.Append(", EopPharmacyRegions: ");
        __sb.Append(this.EopPharmacyRegions);
      }
      if (this.ThemeBrigandsGainRegions != null) {
        __sb.Append(", ThemeBrigandsGainRegions: ");
        __sb.Append(this.ThemeBrigandsGainRegions);
      }
      if (this.ThemeBrigandsPayRegions != null) {
        __sb.Append(", ThemeBrigandsPayRegions: ");
        __sb.Append(this.ThemeBrigandsPayRegions);
      }
      if (this.EogMerchantGainRegions != null) {
        __sb.Append(", EogMerchantGainRegions: ");
        __sb.Append(this.EogMerchantGainRegions);
      }
      if (this.EogMerchantPayRegions != null) {
        __sb.Append(", EogMerchantPayRegions: ");
        __sb.Append(this.EogMerchantPayRegions);
      }
      if (this.ThemePirateShipDestroyShip != null) {
        __sb.Append(", ThemePirateShipDestroyShip: ");
        __sb.Append(this.ThemePirateShipDestroyShip);
      }
      if (this.EogGiftForThePrinceGoldGainRegions != null) {
        __sb.Append(", EogGiftForThePrinceGoldGainRegions: ");
        __sb.Append(this.EogGiftForThePrinceGoldGainRegions);
      }
      if (this.EogGudrunGoldPayRegions != null) {
        __sb.Append(", EogGudrunGoldPayRegions: ");
        __sb.Append(this.EogGudrunGoldPayRegions);
      }
      if (this.EogTradeMasterGainRegions != null) {
        __sb.Append(", EogTradeMasterGainRegions: ");
        __sb.Append(this.EogTradeMasterGainRegions);
      }
      if (this.EogGudrunGoldGainRegions != null) {
        __sb.Append(", EogGudrunGoldGainRegions: ");
        __sb.Append(this.EogGudrunGoldGainRegions);
      }
      if (this.EotVoyageOfPlunderGainRegions != null) {
        __sb.Append(", EotVoyageOfPlunderGainRegions: ");
        __sb.Append(this.EotVoyageOfPlunderGainRegions);
      }
      if (this.EotRiotsPayRegions != null) {
        __sb.Append(", EotRiotsPayRegions: ");
        __sb.Append(this.EotRiotsPayRegions);
      }
      if (this.ThemeOnBuildGainResources != null) {
        __sb.Append(", ThemeOnBuildGainResources: ");
        __sb.Append(this.ThemeOnBuildGainResources);
      }
      if (this.EotTraitorStealCard != null) {
        __sb.Append(", EotTraitorStealCard: ");
        __sb.Append(this.EotTraitorStealCard);
      }
      if (this.EotProtectionAgainstActionCards != null) {
        __sb.Append(", EotProtectionAgainstActionCards: ");
        __sb.Append(this.EotProtectionAgainstActionCards);
      }
      if (this.EotArcherDestroyUnit != null) {
        __sb.Append(", EotArcherDestroyUnit: ");
        __sb.Append(this.EotArcherDestroyUnit);
      }
      if (this.EotArsonistDestroyBuilding != null) {
        __sb.Append(", EotArsonistDestroyBuilding: ");
        __sb.Append(this.EotArsonistDestroyBuilding);
      }
      if (this.EotTitheBarnContainer != null) {
        __sb.Append(", EotTitheBarnContainer: ");
        __sb.Append(this.EotTitheBarnContainer);
      }
      if (this.EotIrmgardContainer != null) {
        __sb.Append(", EotIrmgardContainer: ");
        __sb.Append(this.EotIrmgardContainer);
      }
      if (AiData != null) {
        __sb.Append(", AiData: ");
        __sb.Append(AiData);
      }
      if (AsCheatingState != null) {
        __sb.Append(", AsCheatingState: ");
        __sb.Append(AsCheatingState== null ? "<null>" : AsCheatingState.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
