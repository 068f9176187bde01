/*
 * Serializable puzzle definition: an id plus an ordered array of pieces, looked up by one-based
 * piece number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Puzzle
{
    [Serializable]
    public class PuzzleTemplate
    {
        [SerializeField] private string id;

        public string Id => id;

        [SerializeField] private PuzzlePiece[] pieces;
        public IEnumerable<PuzzlePiece> Pieces => pieces;

        public int PieceCount => pieces.Length;

        public PuzzleTemplate(string id, PuzzlePiece[] pieces)
        {
            this.id = id;
            this.pieces = pieces;
        }

        /// <summary>
        /// Piece numbers start at 1, so id 1 returns pieces[0] and id PieceCount returns the last
        /// piece; 0 or anything above PieceCount throws IndexOutOfRangeException.
        /// </summary>
        public PuzzlePiece GetPuzzlePiece(int id)
        {
            return pieces[id - 1];
        }
    }
}
