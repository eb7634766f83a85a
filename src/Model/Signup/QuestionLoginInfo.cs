/*
 * Holds a login's security questions and exposes the first five by fixed position, each returning
 * null when the list is null or too short; it leaves NumberOfFields unset and keeps the base no-op
 * Login.
 */
using System.Collections.Generic;
using OLBCustomerCentralClient;

namespace OLB_Center.WPF.Model.Signup
{
    /// <summary>
    /// Extended class to add the question properties
    /// </summary>
    public class QuestionLoginInfo : LoginInfoBase
    {
        /// <summary>
        /// An auto-property, so assigning a new list raises no property-changed notification for it
        /// or for the Question accessors.
        /// </summary>
        public List<QuestionBase> Questions { get; set; }
        public QuestionBase Question1
        {
            get
            {
                // With three questions, for example, Question1 to Question3 return entries while
                // Question4 and Question5 return null.
                if (Questions == null || Questions.Count <= 0)
                {
                    return null;
                }

                return Questions[0];
            }
        }
        
        public QuestionBase Question2
        {
            get
            {
                if (Questions == null || Questions.Count <= 1)
                {
                    return null;
                }

                return Questions[1];
            }
        }
        
        public QuestionBase Question3
        {
            get
            {
                if (Questions == null || Questions.Count <= 2)
                {
                    return null;
                }

                return Questions[2];
            }
        }
        
        public QuestionBase Question4
        {
            get
            {
                if (Questions == null || Questions.Count <= 3)
                {
                    return null;
                }

                return Questions[3];
            }
        }
        
        public QuestionBase Question5
        {
            get
            {
                if (Questions == null || Questions.Count <= 4)
                {
                    return null;
                }

                return Questions[4];
            }
        }
    }
}
