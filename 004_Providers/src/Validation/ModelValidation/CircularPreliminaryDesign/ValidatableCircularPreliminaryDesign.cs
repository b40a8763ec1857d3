/*
 * Wraps a circular preliminary design for validation by building child wrappers in the
 * constructor: one for the research parameters, which also receives the project infos and wall
 * material, and one per torsor item in the model. At the design level it adds a single check that
 * at least one torsor item exists. The torsor wrapper list is filled once, at construction.
 */
using System.Collections.Generic;
using System.Linq;

using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;

using SydeNo.Localisation;
using SydeNo.Validation;
using SydeNo.Validation.Rules;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign
{
	public class ValidatableCircularPreliminaryDesign : ValidatableModel<ICircularPreliminaryDesign>, IValidatableCircularPreliminaryDesign
	{
		#region Properties

        /// <summary>
        /// Kept only to be handed to the research parameters wrapper, which checks values against
        /// the project and the wall material.
        /// </summary>
        private readonly IProjectInfos _projectInfos;
        private readonly IWallMaterial _wallMaterial;

        #endregion

        #region Constructor

        public ValidatableCircularPreliminaryDesign(ICircularPreliminaryDesign model,
                                                    IProjectInfos projectInfos,
                                                    IWallMaterial wallMaterial) : base(model)
		{
            _projectInfos = projectInfos;
            _wallMaterial = wallMaterial;

            #region CircularPreliminaryDesignResearchParameters

            CircularPreliminaryDesignResearchParameters = new ValidatableCircularPreliminaryDesignResearchParameters(Model.CircularPreliminaryDesignResearchParameters,
                                                                                                                     _projectInfos,
                                                                                                                     _wallMaterial);

			#endregion

			#region CircularTorsorPreliminaryDesignItems

			// Holds a snapshot of the model's items taken here, so items added to the model later
			// get no wrapper.
			CircularTorsorPreliminaryDesignItems = new List<IValidatableCircularTorsorPreliminaryDesign>();
            foreach (var torsorItem in Model.CircularTorsorPreliminaryDesignItems)
            {
                CircularTorsorPreliminaryDesignItems.Add(new ValidatableCircularTorsorPreliminaryDesign(torsorItem));
            }

			#endregion
        }

        #endregion

        #region IValidatableCircularPreliminaryDesign
        #region Properties

        public IValidatableCircularPreliminaryDesignResearchParameters CircularPreliminaryDesignResearchParameters { get; private set; }

        public List<IValidatableCircularTorsorPreliminaryDesign> CircularTorsorPreliminaryDesignItems { get; private set; }

        #endregion
        #region Methods
        /// <summary>
        /// Starts from the base errors and appends its own. It reads the model's current
        /// collection, not the wrapper list, so an empty model list (count 0) adds exactly one
        /// localized error, while one or more items add none.
        /// </summary>
        protected override List<string> AdditionalValidation()
		{
            var errors = base.AdditionalValidation();

			if (Model.CircularTorsorPreliminaryDesignItems.Count < 1)
			{
				errors.Add(LocalizationProvider.Get("OneTorsorPreliminaryDesignError"));
			}

			return errors;
        }

        #endregion
        #endregion IValidatableCircularPreliminaryDesign
    }
}
