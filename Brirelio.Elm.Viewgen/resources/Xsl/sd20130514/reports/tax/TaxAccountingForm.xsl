<?xml version="1.0" encoding="utf-8"?>
<!-- Salary certificate: one page per tax salary of the persons fromPerson to toPerson (only those
     living in CantonOnly when it is given), each in the language that cantonLangFile gives the
     person's residence canton (Italian becomes English when labelTxt_it is false). The address
     stands left or right (alignment); the barcode the report wrote into tempDir and the
     signature state are at the foot. lastPage adds a summary page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:param name="fromPerson" select="1"/>
  <xsl:param name="toPerson" select="1"/>
  <xsl:param name="alignment" select="'left'"/>
  <xsl:param name="lastPage" select="'false'"/>
  <xsl:param name="CantonOnly"/>
  <xsl:param name="cantonLangFile"/>
  <xsl:param name="labelTexteFile"/>
  <xsl:param name="standardRemarksFile"/>
  <xsl:param name="labelTxt_it" select="'true'"/>
  <xsl:param name="showBarcode" select="'true'"/>
  <xsl:param name="BarcodePrefix"/>
  <xsl:param name="BarcodeFormat"/>
  <xsl:param name="Arrow"/>
  <xsl:param name="sigValue"/>
  <xsl:param name="SigOK"/>
  <xsl:param name="SigBroken"/>
  <xsl:param name="SignatureMissing"/>
  <xsl:param name="SigNotChecked"/>
  <xsl:param name="companySig"/>
  <xsl:param name="issuerSig"/>

  <xsl:variable name="messages" select="document($labelTexteFile)/*"/>
  <xsl:variable name="remarks" select="document($standardRemarksFile)/*"/>
  <xsl:variable name="cantons" select="document($cantonLangFile)/*"/>
  <xsl:variable name="salaries" select="(//sd:Staff/sd:Person)[position() &gt;= $fromPerson and position() &lt;= $toPerson]
      [$CantonOnly = '' or sd:Particulars/sd:ResidenceCanton = $CantonOnly]/sd:TaxSalaries/sd:TaxSalary"/>
  <xsl:variable name="sigState">
    <xsl:choose>
      <xsl:when test="$sigValue = 'correct' or $sigValue = 'broken' or $sigValue = 'noSig'"><xsl:value-of select="$sigValue"/></xsl:when>
      <xsl:otherwise>notChecked</xsl:otherwise>
    </xsl:choose>
  </xsl:variable>
  <xsl:variable name="sigImage">
    <xsl:choose>
      <xsl:when test="$sigState = 'correct'"><xsl:value-of select="$SigOK"/></xsl:when>
      <xsl:when test="$sigState = 'broken'"><xsl:value-of select="$SigBroken"/></xsl:when>
      <xsl:when test="$sigState = 'noSig'"><xsl:value-of select="$SignatureMissing"/></xsl:when>
      <xsl:otherwise><xsl:value-of select="$SigNotChecked"/></xsl:otherwise>
    </xsl:choose>
  </xsl:variable>

  <xsl:template name="content">
    <xsl:for-each select="$salaries">
      <xsl:variable name="p" select="../../sd:Particulars"/>
      <xsl:variable name="mapped" select="($cantons/@default | $cantons/Canton[@code = $p/sd:ResidenceCanton])[last()]"/>
      <xsl:variable name="lang">
        <xsl:choose>
          <xsl:when test="$mapped = 'it' and $labelTxt_it = 'false'">en</xsl:when>
          <xsl:otherwise><xsl:value-of select="$mapped"/></xsl:otherwise>
        </xsl:choose>
      </xsl:variable>
      <fo:block>
        <xsl:if test="position() &gt; 1"><xsl:attribute name="break-before">page</xsl:attribute></xsl:if>
        <fo:block xsl:use-attribute-sets="title">
          <xsl:call-template name="label"><xsl:with-param name="key" select="'title'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
        </fo:block>
        <fo:block font-size="11pt" space-before="5mm" space-after="10mm">
          <xsl:attribute name="start-indent"><xsl:choose><xsl:when test="$alignment = 'right'">110mm</xsl:when><xsl:otherwise>0mm</xsl:otherwise></xsl:choose></xsl:attribute>
          <fo:block><xsl:value-of select="concat($p/sd:Firstname, ' ', $p/sd:Lastname)"/></fo:block>
          <fo:block><xsl:value-of select="$p/sd:Address/sd:Street"/></fo:block>
          <fo:block><xsl:value-of select="concat($p/sd:Address/sd:ZIP-Code, ' ', $p/sd:Address/sd:City)"/></fo:block>
        </fo:block>
        <fo:block>
          <xsl:call-template name="label"><xsl:with-param name="key" select="'ssn'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
          <xsl:value-of select="concat(': ', $p//sd:SV-AS-Number, ' - ')"/>
          <xsl:call-template name="label"><xsl:with-param name="key" select="'birth'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
          <xsl:value-of select="concat(': ', $p/sd:DateOfBirth)"/>
        </fo:block>
        <fo:block>
          <xsl:call-template name="label"><xsl:with-param name="key" select="'period'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
          <xsl:value-of select="concat(': ', sd:Period/sd:from, ' - ', sd:Period/sd:until)"/>
        </fo:block>
        <fo:table xsl:use-attribute-sets="table" space-before="5mm">
          <fo:table-column column-width="70%"/>
          <fo:table-column column-width="30%"/>
          <fo:table-body>
            <xsl:call-template name="figure"><xsl:with-param name="key" select="'income'"/><xsl:with-param name="lang" select="$lang"/><xsl:with-param name="value" select="sd:Income"/></xsl:call-template>
            <xsl:call-template name="figure"><xsl:with-param name="key" select="'gross'"/><xsl:with-param name="lang" select="$lang"/><xsl:with-param name="value" select="sd:GrossIncome"/></xsl:call-template>
            <xsl:call-template name="figure"><xsl:with-param name="key" select="'social'"/><xsl:with-param name="lang" select="$lang"/><xsl:with-param name="value" select="sd:SocialInsuranceContribution"/></xsl:call-template>
            <xsl:call-template name="figure"><xsl:with-param name="key" select="'bvg'"/><xsl:with-param name="lang" select="$lang"/><xsl:with-param name="value" select="sd:BVG-LPP-Contribution"/></xsl:call-template>
            <xsl:call-template name="figure"><xsl:with-param name="key" select="'net'"/><xsl:with-param name="lang" select="$lang"/><xsl:with-param name="value" select="sd:NetIncome"/><xsl:with-param name="arrow" select="true()"/></xsl:call-template>
          </fo:table-body>
        </fo:table>
        <fo:block xsl:use-attribute-sets="heading">
          <xsl:call-template name="label"><xsl:with-param name="key" select="'remarks'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
        </fo:block>
        <xsl:for-each select="$remarks/*">
          <fo:block><xsl:value-of select="*[local-name() = $lang]"/></fo:block>
        </xsl:for-each>
        <fo:block xsl:use-attribute-sets="heading">
          <xsl:call-template name="label"><xsl:with-param name="key" select="'employer'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
        </fo:block>
        <xsl:for-each select="../../../../sd:CompanyDescription">
          <fo:block><xsl:value-of select="sd:Name/*[1]"/></fo:block>
          <fo:block><xsl:value-of select="concat(sd:Address/sd:Street, ', ', sd:Address/sd:ZIP-Code, ' ', sd:Address/sd:City)"/></fo:block>
          <fo:block><xsl:value-of select="sd:UID-BFS"/></fo:block>
        </xsl:for-each>
        <xsl:for-each select="//sd:GeneralSalaryDeclarationDescription/sd:ContactPerson">
          <fo:block>
            <xsl:call-template name="label"><xsl:with-param name="key" select="'contact'"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
            <xsl:value-of select="concat(': ', sd:Name, ', ', sd:PhoneNumber)"/>
          </fo:block>
        </xsl:for-each>
        <fo:block space-before="8mm">
          <xsl:if test="$showBarcode = 'true'">
            <fo:external-graphic content-width="60mm"
                src="url('{concat($tempDir, '/', $BarcodePrefix, '_', count(../../preceding::sd:Person) + 1, '_0_', count(preceding-sibling::sd:TaxSalary) + 1, '_p1.', $BarcodeFormat)}')"/>
          </xsl:if>
          <fo:external-graphic src="url('{$sigImage}')" content-width="5mm"/>
          <xsl:text> </xsl:text>
          <xsl:call-template name="label"><xsl:with-param name="key" select="$sigState"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
          <xsl:if test="$companySig != ''"><xsl:value-of select="concat(': ', $companySig, ' (', $issuerSig, ')')"/></xsl:if>
        </fo:block>
      </fo:block>
    </xsl:for-each>
    <xsl:if test="$lastPage = 'true'">
      <fo:block break-before="page" xsl:use-attribute-sets="title">
        <xsl:call-template name="msg"><xsl:with-param name="key" select="'summary'"/></xsl:call-template>
      </fo:block>
      <fo:table xsl:use-attribute-sets="table">
        <fo:table-column column-width="45%"/>
        <fo:table-column column-width="30%"/>
        <fo:table-column column-width="25%"/>
        <fo:table-body>
          <fo:table-row>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'ssn'"/></xsl:call-template>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'net'"/></xsl:call-template>
          </fo:table-row>
          <xsl:for-each select="$salaries">
            <fo:table-row>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="concat(../../sd:Particulars/sd:Lastname, ', ', ../../sd:Particulars/sd:Firstname)"/></xsl:call-template>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="../../sd:Particulars//sd:SV-AS-Number"/></xsl:call-template>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:NetIncome"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            </fo:table-row>
          </xsl:for-each>
          <fo:table-row font-weight="bold">
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'total'"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="count($salaries)"/></xsl:call-template>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum($salaries/sd:NetIncome), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
          </fo:table-row>
        </fo:table-body>
      </fo:table>
    </xsl:if>
  </xsl:template>

  <!-- The label of the key in the certificate's language. -->
  <xsl:template name="label">
    <xsl:param name="key"/>
    <xsl:param name="lang"/>
    <xsl:value-of select="$messages/*[@key = $key]/*[local-name() = $lang]"/>
  </xsl:template>

  <!-- A row of the figures: label (the arrow marks the figure carried into the tax return) and
       amount; a figure the salary lacks leaves its amount empty. -->
  <xsl:template name="figure">
    <xsl:param name="key"/>
    <xsl:param name="lang"/>
    <xsl:param name="value"/>
    <xsl:param name="arrow" select="false()"/>
    <fo:table-row>
      <fo:table-cell xsl:use-attribute-sets="cell">
        <fo:block>
          <xsl:call-template name="label"><xsl:with-param name="key" select="$key"/><xsl:with-param name="lang" select="$lang"/></xsl:call-template>
          <xsl:if test="$arrow"><xsl:text> </xsl:text><fo:external-graphic src="url('{$Arrow}')" content-width="3mm"/></xsl:if>
        </fo:block>
      </fo:table-cell>
      <xsl:call-template name="cell"><xsl:with-param name="value" select="$value"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
    </fo:table-row>
  </xsl:template>
</xsl:stylesheet>
