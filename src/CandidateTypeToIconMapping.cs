/*
 * Maps each candidate type to an icon sprite set up in the Inspector, and makes the component
 * reachable through a static Instance for lookups by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyrevio.GamePieceManagement;
using Candidate = Cyrevio.GamePieceManagement.Candidate;

[Serializable]
public class CandidateTypeToIconMapping : MonoBehaviour
{
    [Serializable]
    public class CandidateTypeMapper
    {
        [SerializeField] public Candidate.CandidateType candidateType;
        [SerializeField] public Sprite sprite;
    }

    [SerializeField] private List<CandidateTypeMapper> mapping = new List<CandidateTypeMapper>();
    public static CandidateTypeToIconMapping Instance { get; private set; }

    void Awake()
    {
        // Each Awake overwrites Instance, so with several of these components the last one to wake
        // is used.
        Instance = this;
    }

    public Sprite this[Candidate.CandidateType type]
    {
        get
        {
            // The first entry with a matching type wins, and an unmapped type yields null.
            CandidateTypeMapper mapper = mapping.Find(p => p.candidateType == type);
            return mapper == null ? null : mapper.sprite;
        }
    }

}
