/*
 * Suggestion card model that holds the suggesting user, the suggestion text, a list of image
 * strings and a feedback object. It inherits PropertyChangedBase from Caliburn.Micro, although
 * these setters assign their fields directly. The parameterless constructor leaves Owner null,
 * while the other constructor sets it.
 */
using System.Collections.Generic;
using Caliburn.Micro;
namespace SyviLix.ViewModels.Message.ContentModel
{
    public class SuggestMessageCards : PropertyChangedBase,IChildCards
    {
        private FromerModel _owner;
        public FromerModel Owner {
            get => _owner;
            set => _owner = value;
        }

        private string _suggest;

        public string Suggest {
            get => _suggest;
            set => _suggest = value;
        }


        private List<string> _images;

        public List<string> Images {
            get => _images;
            set => _images = value;
        }

        private FeedbackModel _feedback;

        public FeedbackModel Feedback {
            get => _feedback;
            set => _feedback = value;
        }
   
        /// <summary>
        /// Starts as true, so every new card has it set until code clears it.
        /// </summary>
        private bool _supplementation = true;
        public bool Supplementation
        {
            get => _supplementation;
            set => _supplementation = value;
        }

        public SuggestMessageCards()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SyviLix.ViewModels.Message.ContentModel.SuggestMessageCards"/> class.
        /// </summary>
        /// <param name="owner">Owner.</param>
        public SuggestMessageCards(FromerModel owner)
        {
            this.Owner = owner;
        }
    }
}
