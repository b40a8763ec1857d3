namespace QuaviFen.Actions
{
    /// <summary>
    /// Type des actions du phasage (le nom est enregistré dans le fichier projet)
    /// </summary>
    public enum EnumActions
    {
        NotSet,
        ExcavationEau,
        Remblaiement,
        Risberme,
        RedefinitionCouchesSols,
        ModificationCouche,
        ModificationFacteurBetaD,
        ModificationRaideurEcran,
        RehausseEcran,
        PoseBlindage,
        Tirant,
        Buton,
        Lierne,
        Bracon,
        AncrageLiaison,
        Encastrement,
        AppuiSurfacique,
        Dalle,
        ForceLineaire,
        Moment,
        ChargesTrapezoidales,
        SurchargeBoussinesq,
        SurchargeCaquot,
        SurchargeCaquotPhasage,
        SurchargeGraux,
        PousseeReduite,
        PousseeButeeImposee,
        ActionHydraulique,
        GradientHydraulique,
        PressionMaximale,
        CoefficientMEL,
        CoefficientPartiels,
        OptionsKranz,
        Seisme,
        ApplicationFrac,
        AssistantCorrosion,
        Excavation3D,
        Lierne3D,
        Poutre3D,
        ActionHydraulique3D,
        ActionTirantScelle3D,
        ActionTirantLiaison3D,
        Remblaiement3D,
        Dalle3D,
        ActionSurchargeCaquot3D,
        ActionSurchargeBoussinesq3D,
        ActionModificationEcran3D,
        ActionRadier3D,
        ActionButon3D,
        RedefinitionCouchesSols3D,
        ForcePonctuelle3D,
        PousseeButeeImposee3D,
        ChargeSurfacique3D,
        Buton3DMultiple,
        TirantScelle3DMultiple,
        Poutre3DMultiple,
        ForcePonctuelle3DMultiple,
        Structure3d,
        AnchoredBlockVerification,
        MomentResisting,
        OrthoradialAnchorVerification,
        OrthoradialAnchorVerificationWithBlockage,
        PreconstraintWoodConcreteComposite,
        SupplementaryStressConcreteEmbedded,
        VerificationConcreteUnderStresses
    }

    /// <summary>
    /// Côté de la paroi
    /// </summary>
    public enum EnumCoteParoi
    {
        Gauche,
        Droite,
        GaucheEtDroite
    }

    /// <summary>
    /// Effet d'une action désactivable sur une autre
    /// </summary>
    public enum EnumActiverDesactiver
    {
        Aucun,
        Activer,
        Desactiver,
        Modifier
    }

    /// <summary>
    /// Mode de travail d'un appui
    /// </summary>
    public enum EnumModeTravail
    {
        Bilateral,
        Compression,
        Traction
    }

    /// <summary>
    /// Nature d'une charge : permanente ou variable
    /// </summary>
    public enum EnumNatureChargePermanenteVariable
    {
        Permanente,
        Variable
    }

    /// <summary>
    /// Nature d'une charge : favorable ou défavorable
    /// </summary>
    public enum EnumNatureChargeFavorableDefavorable
    {
        Favorable,
        Defavorable
    }
}
