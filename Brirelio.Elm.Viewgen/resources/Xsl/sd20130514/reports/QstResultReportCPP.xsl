<?xml version="1.0" encoding="utf-8"?>
<!-- QST result report: the tax at source salaries per canton (doTableConfirmations) and, when
     there are any, the persons' warnings and the corrections awaited from the company
     (doTableMessagesWarnings). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:param name="doTableConfirmations" select="true()"/>
  <xsl:param name="doTableMessagesWarnings" select="false()"/>
  <xsl:variable name="messages" select="document('QstResultReport-messages.xml')/*"/>
  <xsl:key name="institution" match="sd:Institutions/*" use="@institutionID"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:if test="$doTableConfirmations">
      <xsl:call-template name="table">
        <xsl:with-param name="key" select="'confirmations'"/>
        <xsl:with-param name="last" select="'amount'"/>
        <xsl:with-param name="rows" select="//sd:Staff/sd:Person/sd:TaxAtSourceSalaries/sd:TaxAtSourceSalary"/>
      </xsl:call-template>
    </xsl:if>
    <xsl:if test="$doTableMessagesWarnings">
      <xsl:call-template name="table">
        <xsl:with-param name="key" select="'warnings'"/>
        <xsl:with-param name="last" select="'message'"/>
        <xsl:with-param name="rows" select="//sd:Staff/sd:Person//sd:Warning | //sd:TaxAtSourceSalary[sd:Correction/sd:AwaitCorrectionFromCompany]"/>
      </xsl:call-template>
    </xsl:if>
  </xsl:template>

  <xsl:template name="table">
    <xsl:param name="key"/>
    <xsl:param name="rows"/>
    <xsl:param name="last"/>
    <fo:block xsl:use-attribute-sets="heading">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="$key"/></xsl:call-template>
    </fo:block>
    <xsl:choose>
      <xsl:when test="not($rows)">
        <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="'none'"/></xsl:call-template></fo:block>
      </xsl:when>
      <xsl:otherwise>
        <fo:table xsl:use-attribute-sets="table">
          <fo:table-column column-width="10%"/>
          <fo:table-column column-width="26%"/>
          <fo:table-column column-width="12%"/>
          <fo:table-column column-width="10%"/>
          <fo:table-column column-width="21%"/>
          <fo:table-column column-width="21%"/>
          <fo:table-header>
            <fo:table-row>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'canton'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'month'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'code'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'earning'"/></xsl:call-template>
              <xsl:call-template name="head-cell"><xsl:with-param name="key" select="$last"/></xsl:call-template>
            </fo:table-row>
          </fo:table-header>
          <fo:table-body>
            <xsl:for-each select="$rows">
              <xsl:variable name="person" select="ancestor::sd:Person/sd:Particulars"/>
              <fo:table-row>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="key('institution', @institutionIDRef)/sd:CantonID"/></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="concat($person/sd:Lastname, ', ', $person/sd:Firstname)"/></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:CurrentMonth"/></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxAtSourceCode"/></xsl:call-template>
                <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxableEarning"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
                <xsl:choose>
                  <xsl:when test="$last = 'amount'">
                    <xsl:call-template name="cell"><xsl:with-param name="value" select="sd:TaxAtSourceAmount"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
                  </xsl:when>
                  <xsl:when test="self::sd:Warning">
                    <xsl:call-template name="cell"><xsl:with-param name="value" select="."/></xsl:call-template>
                  </xsl:when>
                  <xsl:otherwise>
                    <fo:table-cell xsl:use-attribute-sets="cell">
                      <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="'correction'"/></xsl:call-template></fo:block>
                    </fo:table-cell>
                  </xsl:otherwise>
                </xsl:choose>
              </fo:table-row>
            </xsl:for-each>
          </fo:table-body>
        </fo:table>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
