using System;
using System.Collections.Generic;
using System.Linq;
using FemapAPI2020;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// Cache of what has already been read about output sets: the vector ids of each set and the
    /// solver that wrote it.
    /// </summary>
    public class OutputsManager
    {
        private readonly Dictionary<int, List<int>> _outputVectors;
        private readonly List<int> _outputSets;
        private readonly Dictionary<int, int> _programs = new Dictionary<int, int>();

        public OutputsManager(Dictionary<int, List<int>> outputVectors, List<int> outputSets)
        {
            _outputVectors = outputVectors;
            _outputSets = outputSets;
        }

        public bool ContainsOutputSet(int outputSetId) => _outputSets.Contains(outputSetId);

        public bool ContainsOutputVector(int outputSetId, int outputVectorId)
        {
            return _outputVectors.TryGetValue(outputSetId, out var vectors) && vectors.Contains(outputVectorId);
        }

        /// <summary>
        /// Replaces what is known of the set with the given info.
        /// </summary>
        public void AddOutputInfo(int outputSetId, OutputSetInfo info)
        {
            if (!_outputSets.Contains(outputSetId))
                _outputSets.Add(outputSetId);
            _outputVectors[outputSetId] = info.OutputVectorIds ?? new List<int>();
            _programs[outputSetId] = info.SolverId;
        }

        /// <summary>
        /// The solver code of the set, 0 (unknown) for a set not cached.
        /// </summary>
        public int GetAnalysisProgram(int outputSetId)
        {
            return _programs.TryGetValue(outputSetId, out var program) ? program : 0;
        }

        /// <summary>
        /// True when the set holds any of the ids of the table, of any rank.
        /// </summary>
        public bool AnyOutputVectorExists(int outputSetId, Array outputVectorIds)
        {
            return outputVectorIds.Cast<int>().Any(id => ContainsOutputVector(outputSetId, id));
        }
    }
}
