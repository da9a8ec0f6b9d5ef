/*
 * Extends GammeControleQuestion with an answer Value, built from another IGammeControleQuestion
 * passed to the base constructor.
 */
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.Models
{
    public class ControleChantierQuestionReponse : GammeControleQuestion
    {
        public ControleChantierQuestionReponse(IGammeControleQuestion other) : base(other) { }
        public ControleChantierReponse Value { get; set; }
    }
}
